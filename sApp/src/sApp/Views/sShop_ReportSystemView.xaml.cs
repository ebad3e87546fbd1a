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
            // IsBusy and the three card tap commands in the XAML all bind to this view model.
            BindingContext = new sHome_LoginViewModel();
        }
    }
}
