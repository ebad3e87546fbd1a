/*
 * Page that binds its layout to a view model resolved through the dependency service and hides the
 * navigation bar.
 */
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductEditView : ContentPage
    {
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_ProductEditView()
        {
            // Get returns one global instance by default, so other pages resolving this type share
            // its state.
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned after InitializeComponent so the XAML bindings resolve against this view
            // model.
            BindingContext = VmJalmeBex_ProductViewModel;
        }
    }
}
