using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

using Corcav.Behaviors;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductStockLendView : ContentPage
    {
    }
}
