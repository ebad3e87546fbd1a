using Xamarin.Forms;

namespace sApp.CustomRenderer
{
    /// <summary>
    /// An editor the platform renderer draws without its underline.
    /// </summary>
    public class SEditor : Editor
    {
    }
}
