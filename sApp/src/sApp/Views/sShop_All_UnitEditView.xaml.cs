/*
 * Page that hides its navigation bar and binds its XAML layout to a unit view model fetched from
 * DependencyService.
 */
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_UnitEditView : ContentPage
    {
        public sShop_All_UnitViewModel VmssShop_UnitViewModel { get; set; }

        public sShop_All_UnitEditView()
        {
            // Get returns the registered global instance by default, so every page built this way
            // shares one view model and its state.
            VmssShop_UnitViewModel = DependencyService.Get<sShop_All_UnitViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmssShop_UnitViewModel;
        }
    }
}
