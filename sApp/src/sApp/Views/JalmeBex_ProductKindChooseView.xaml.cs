/*
 * Shows a popup page with no navigation bar, bound to a view model obtained from
 * DependencyService. The string constructor also stores a caller value on that view model before
 * binding.
 */
using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductKindChooseView : PopupPage
    {
        public JalmeBex_ProductKindViewModel VmJalmeBex_ProductKindViewModel { get; set; }
        public JalmeBex_ProductKindChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The page keeps this instance in a public property, so code holding the page can
            // reach the same view model its bindings use.
            VmJalmeBex_ProductKindViewModel = DependencyService.Get<JalmeBex_ProductKindViewModel>();
            BindingContext = VmJalmeBex_ProductKindViewModel;
        }
        public JalmeBex_ProductKindChooseView(string _callFrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductKindViewModel = DependencyService.Get<JalmeBex_ProductKindViewModel>();
            // Assigned before BindingContext, so bindings that read CallFrom on assignment already
            // see the caller's value.
            VmJalmeBex_ProductKindViewModel.CallFrom = _callFrom;
            BindingContext = VmJalmeBex_ProductKindViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
