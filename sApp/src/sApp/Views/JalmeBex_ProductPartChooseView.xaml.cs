/*
 * Shows a popup page for choosing a product part, bound to a view model fetched from
 * DependencyService. The string constructor also records who opened the popup in the view model's
 * CallFrom before binding.
 */
using XLabs.Forms.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using sApp.Models;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartChooseView : PopupPage
    {
        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }
        public JalmeBex_ProductPartChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get defaults to a global instance, so every popup shares one view
            // model and its state.
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            this.BindingContext = VmJalmeBex_ProductPartViewModel;
        }
        public JalmeBex_ProductPartChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            // CallFrom is set before BindingContext so the first binding pass already sees it. The
            // parameterless constructor never clears it, so a value from an earlier caller stays
            // on the shared instance.
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            this.BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
