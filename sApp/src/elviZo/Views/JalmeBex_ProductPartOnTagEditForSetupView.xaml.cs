/*
 * Popup page for a product part's tag setup: each constructor hides the navigation bar, builds the
 * XAML, gets the product-part view model from DependencyService, optionally stores a caller tag
 * and title on it, then binds it. Since Get returns a shared global instance by default, every
 * such page binds the same view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.Models;
using XLabs.Forms.Behaviors;
using XLabs.Platform.Device;
using Syncfusion.SfDataGrid.XForms;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartOnTagEditForSetupView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The view model resolved in the constructor, also used as BindingContext.
        /// </summary>
        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }


        public JalmeBex_ProductPartOnTagEditForSetupView()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        public JalmeBex_ProductPartOnTagEditForSetupView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            // Set before BindingContext is assigned, so the first binding pass sees it; the
            // parameterless constructor leaves the shared instance's earlier CallFrom unchanged.
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        public JalmeBex_ProductPartOnTagEditForSetupView(string _callfrom, string _title)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            VmJalmeBex_ProductPartViewModel.PageTitle = _title;
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
        }
    }
}
