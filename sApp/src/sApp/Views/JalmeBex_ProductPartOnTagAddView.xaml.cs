/*
 * Shows a popup page without a navigation bar whose bindings read from a
 * JalmeBex_ProductPartViewModel taken from DependencyService. Each constructor optionally stores a
 * caller tag and a product kind on that view model before making it the BindingContext, so the
 * bindings already see those values when they are first evaluated.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartOnTagAddView : PopupPage
    {
        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }
        public JalmeBex_ProductPartOnTagAddView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get with its default fetch target returns one global instance, so
            // this page shares the view model, and any values left on it, with other pages that
            // fetch the same type.
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        public JalmeBex_ProductPartOnTagAddView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            // CallFrom is set on that shared instance and overwrites whatever an earlier caller
            // stored.
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        public JalmeBex_ProductPartOnTagAddView(string _callfrom, Models.JalmeBex_T_ProductKind _productkind)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            VmJalmeBex_ProductPartViewModel.SelectedProductKind = _productkind;
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        /// <summary>
        /// Receives gesture results and takes no action on them.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
