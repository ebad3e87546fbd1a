using Corcav.Behaviors;
using sCommon;
using sCommon.WooComSync.Products;
using sLogin;
using sStore.Data.Enums.Colors;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ProductChooseView : ContentPage
    {
         
    }
}
