// Stand-in for namespaces of Syncfusion's libraries that the app imports (using/xmlns) without using any
// member of them. An empty internal class makes each namespace exist; nothing else is here.

namespace Syncfusion.SfComboBox.XForms
{
    internal static class NamespaceMarker
    {
    }
}
