namespace sApp.Views
{
    /// <summary>
    /// HomePage holds a FabTabsAutomation field; nothing reads a member of it.
    /// </summary>
    public class FabTabsAutomation
    {
    }
}
