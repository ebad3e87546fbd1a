using Xamarin.Forms;

namespace sApp.CustomRenderer
{
    /// <summary>
    /// An entry the platform renderer draws without its underline.
    /// </summary>
    public class SEntry : Entry
    {
    }
}
