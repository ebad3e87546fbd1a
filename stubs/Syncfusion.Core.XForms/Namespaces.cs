// Stand-in for namespaces of Syncfusion's libraries that the app imports (using/xmlns) without using any
// member of them. An empty internal class makes each namespace exist; nothing else is here.

namespace Syncfusion.XForms.TextInputLayout
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.EffectsView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.Buttons
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.Inputs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfNumericUpDown.XForms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.DataForm
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfBusyIndicator.XForms
{
    internal static class NamespaceMarker
    {
    }
}
