using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using XLabs.Forms.Behaviors;
using static XLabs.Forms.Behaviors.Gestures;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReturnOrderListView : ContentPage
    {
    }
}
