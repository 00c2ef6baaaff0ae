// Namespaces of the project that files import with `using` but take nothing from: each only has to exist.
namespace PelbeLor.Ext { internal static class NamespaceAnchor { } }
namespace PelbeLor.Ext.Scene { internal static class NamespaceAnchor { } }
namespace PelbeLor.Ext.UI { internal static class NamespaceAnchor { } }
namespace PelbeLor.Extension { internal static class NamespaceAnchor { } }
namespace PelbeLor.Managing { internal static class NamespaceAnchor { } }
