using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_ReportSystemView : ContentPage
    {
        public sShop_ReportSystemView()
        {
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            // IsBusy and the card tap commands in the XAML bind to the shop's extra-menu view model,
            // which holds them.
            BindingContext = new sShop_Shop_ExtraViewModel();
        }
    }
}
