using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_SaleOrderAddView : ContentPage
    {
    }
}
