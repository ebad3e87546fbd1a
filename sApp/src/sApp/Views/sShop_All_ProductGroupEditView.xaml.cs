/*
 * Code-behind for a page that hides its navigation bar and binds its XAML to a shared product
 * group view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_ProductGroupEditView : ContentPage
    {
        public sShop_All_ProductGroupViewModel VmssShop_ProductGroupViewModel { get; set; }

        public sShop_All_ProductGroupEditView()
        {
            // GlobalInstance returns one shared instance, so state changed here is visible to
            // other pages resolving it.
            VmssShop_ProductGroupViewModel = DependencyService.Get<sShop_All_ProductGroupViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmssShop_ProductGroupViewModel;
        }
    }
}
