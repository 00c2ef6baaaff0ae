// Namespaces of the project that files import with `using` but take nothing from: each only has to exist.
namespace BPCore.BattleDefine { internal static class NamespaceAnchor { } }
namespace BPCore.Collection { internal static class NamespaceAnchor { } }
namespace BPCore.CustomException { internal static class NamespaceAnchor { } }
namespace BPCore.Data.Set { internal static class NamespaceAnchor { } }
namespace BPCore.Logic.Tile { internal static class NamespaceAnchor { } }
namespace BPCore.Unity.Utility { internal static class NamespaceAnchor { } }
namespace BPCrossPromotion { internal static class NamespaceAnchor { } }
namespace BPNetwork { internal static class NamespaceAnchor { } }
namespace BPServer.GMController { internal static class NamespaceAnchor { } }
namespace BPUnity { internal static class NamespaceAnchor { } }
