using Newtonsoft.Json;
using elviZo.iCoffee_C.ViewModels.D_Service.B_ProductSetup;
using elviZo.iCoffee_C.ViewModels.M_Task;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductSetupView : ContentPage
    {
    }
}
