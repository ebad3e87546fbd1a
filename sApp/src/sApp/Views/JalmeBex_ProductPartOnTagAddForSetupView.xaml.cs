/*
 * Shows a popup page whose XAML binds to a view model fetched from DependencyService. Each
 * constructor hides the navigation bar, builds the XAML, optionally stores the caller tag and
 * product kind on the view model, and sets BindingContext last so the bindings read the values
 * already assigned.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartOnTagAddForSetupView : PopupPage
    {
        public ViewModels.JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }

        public JalmeBex_ProductPartOnTagAddForSetupView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // By default DependencyService.Get returns one shared instance, so values set on it
            // here stay visible to anything else that uses the same view model.
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductPartViewModel>();
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }
        public JalmeBex_ProductPartOnTagAddForSetupView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
           
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }
        public JalmeBex_ProductPartOnTagAddForSetupView(string _callfrom, Models.JalmeBex_T_ProductKind _productkind)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            // The product kind passed in replaces any selection left on the shared view model by
            // earlier use.
            VmJalmeBex_ProductPartViewModel.SelectedProductKind = _productkind;
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
