/*
 * Xamarin.Forms page that hides its navigation bar, fetches its view model through
 * DependencyService, sets that view model's Command to "NORMAL" and binds to it.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_TableEditView : ContentPage
    {
        public sShop_All_TableViewModel VmssShop_TableViewModel { get; set; }

        public sShop_All_TableEditView()
        {
            // With the default fetch target, DependencyService returns one shared instance, so
            // values set here are seen by any other code that gets this view model.
            VmssShop_TableViewModel = DependencyService.Get<sShop_All_TableViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set before BindingContext is assigned, so bindings first read "NORMAL".
            VmssShop_TableViewModel.Command ="NORMAL";
            BindingContext = VmssShop_TableViewModel;
        }
    }
}
