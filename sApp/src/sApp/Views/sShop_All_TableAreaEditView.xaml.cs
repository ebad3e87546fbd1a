/*
 * Code-behind for a Xamarin.Forms page that hides its navigation bar and binds its XAML to a view
 * model taken from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_TableAreaEditView : ContentPage
    {
        public ViewModels.sShop_All_TableAreaViewModel VmssShop_TableAreaViewModel { get; set; }
        public sShop_All_TableAreaEditView()
        {
            VmssShop_TableAreaViewModel = DependencyService.Get<ViewModels.sShop_All_TableAreaViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against the view model
            // fetched above.
            BindingContext = VmssShop_TableAreaViewModel;
        }
    }
}
