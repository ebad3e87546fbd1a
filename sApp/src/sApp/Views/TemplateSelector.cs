namespace sApp.Views
{
    /// <summary>
    /// HomePage holds a TemplateSelector field; nothing reads a member of it.
    /// </summary>
    public class TemplateSelector
    {
    }
}
