using Newtonsoft.Json.Linq;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_CustomerView : ContentPage
    {
    }
}
