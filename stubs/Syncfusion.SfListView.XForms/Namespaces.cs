// Stand-in for namespaces of Syncfusion's libraries that the app imports (using/xmlns) without using any
// member of them. An empty internal class makes each namespace exist; nothing else is here.

namespace Syncfusion.SfListView.XForms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfPullToRefresh.XForms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.PullToRefresh
{
    internal static class NamespaceMarker
    {
    }
}
