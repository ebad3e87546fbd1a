using Plugin.Media;
using Plugin.Media.Abstractions;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraFlatManagerView : ContentPage
    {
    }
}
