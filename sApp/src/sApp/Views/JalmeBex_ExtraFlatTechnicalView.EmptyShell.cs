using sApp.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using sApp.Models;
using Newtonsoft.Json;

namespace sApp.Views
{
    public partial class JalmeBex_ExtraFlatTechnicalView : ContentPage
    {
    }
}
