// Stand-in for the ZXing.Mobile namespace (ZXing.Net.Mobile), which the app imports without using anything from
// it: it needs one type to exist.
namespace ZXing.Mobile { internal static class NamespaceAnchor { } }
