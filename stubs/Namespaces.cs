// Stand-ins for outside namespaces that the code imports with `using` but takes nothing from: each only has to exist.
namespace AppsFlyerSDK { internal static class NamespaceAnchor { } }
namespace Cyan { internal static class NamespaceAnchor { } }
namespace DanielLochner.Assets.SimpleScrollSnap { internal static class NamespaceAnchor { } }
namespace Definitions { internal static class NamespaceAnchor { } }
namespace MGT { internal static class NamespaceAnchor { } }
namespace Packet { internal static class NamespaceAnchor { } }
namespace PlayerData { internal static class NamespaceAnchor { } }
namespace ReusableToolKit.Utills { internal static class NamespaceAnchor { } }
namespace SimpleJSON { internal static class NamespaceAnchor { } }
namespace Spocky.Cutscenes { internal static class NamespaceAnchor { } }
namespace Stores { internal static class NamespaceAnchor { } }
namespace Xml2CSharp { internal static class NamespaceAnchor { } }
