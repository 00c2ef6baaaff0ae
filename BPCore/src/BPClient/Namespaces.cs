// Namespaces of the project that files import with `using` but take nothing from: each only has to exist.
namespace BPClient.Communication { internal static class NamespaceAnchor { } }
namespace BPClient.Logic.BuildData { internal static class NamespaceAnchor { } }
namespace BPClient.Manager { internal static class NamespaceAnchor { } }
namespace BPClient.Network { internal static class NamespaceAnchor { } }
namespace BPClient.Protocols { internal static class NamespaceAnchor { } }
namespace BPClient.Scene { internal static class NamespaceAnchor { } }
namespace BPClient.UIController { internal static class NamespaceAnchor { } }
