// Stand-in for namespaces of Syncfusion's libraries that the app imports (using/xmlns) without using any
// member of them. An empty internal class makes each namespace exist; nothing else is here.

namespace Syncfusion.SfDataGrid.XForms.Renderers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfGridConverter.XForms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfGridConverter.XForms.Native
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XlsIO.Implementation.Security
{
    internal static class NamespaceMarker
    {
    }
}
