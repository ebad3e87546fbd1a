// Stand-in for the XLabs namespaces (XLabs.Core, XLabs.Ioc, XLabs.Platform, XLabs.Forms) that the app imports
// without using anything from them: each needs one type to exist.
namespace XLabs { internal static class NamespaceAnchor { } }
namespace XLabs.Enums { internal static class NamespaceAnchor { } }
namespace XLabs.Ioc { internal static class NamespaceAnchor { } }
namespace XLabs.Platform.Device { internal static class NamespaceAnchor { } }
namespace XLabs.Platform.Services.Geolocation { internal static class NamespaceAnchor { } }
namespace XLabs.Forms { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Mvvm { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Services { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Pages { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Helpers { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Extensions { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Converters { internal static class NamespaceAnchor { } }
namespace XLabs.Forms.Commands { internal static class NamespaceAnchor { } }
