namespace sApp.Views
{
    /// <summary>
    /// HomePage holds a TabViewExt field; nothing reads a member of it.
    /// </summary>
    public class TabViewExt
    {
    }
}
