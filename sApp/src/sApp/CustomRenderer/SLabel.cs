using Xamarin.Forms;

namespace sApp.CustomRenderer
{
    /// <summary>
    /// A label the platform renderer draws with the app's own look.
    /// </summary>
    public class SLabel : Label
    {
    }
}
