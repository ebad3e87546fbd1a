/*
 * Builds a Xamarin.Forms vendor edit page that takes its view model from DependencyService, hides
 * the navigation bar, loads the XAML, then binds the page to that view model.
 */
using sApp.Models;
using Xamarin.Forms;
using sApp.ViewModels;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_VendorEditView : ContentPage
    {
        public sShop_Shop_VendorViewModel VmssShop_VendorViewModel { get; set; }
        public sShop_VendorEditView()
        {
            // DependencyService.Get returns a global instance by default, so each page shares one
            // view model.
            VmssShop_VendorViewModel = DependencyService.Get<sShop_Shop_VendorViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmssShop_VendorViewModel;
        }
    }
}
