/*
 * Shows a popup page whose XAML binds to the product material view model taken from the dependency
 * service. Each constructor hides the navigation bar, builds the XAML, and then sets the binding
 * context. The overloads first copy a caller tag, and optionally a product kind, into the view
 * model. The service returns a global instance by default, so these values change state shared
 * with other pages that fetch it.
 */
using Rg.Plugins.Popup.Pages;
using sApp.Models;
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialOnTagAddForSetupView : PopupPage
    {
        /// <summary>
        /// Holds the fetched instance, which also serves as the binding context.
        /// </summary>
        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }

        public JalmeBex_ProductMaterialOnTagAddForSetupView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }
        public JalmeBex_ProductMaterialOnTagAddForSetupView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            // Set before the binding context so the first binding pass reads this caller's value.
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
 
        }

        public JalmeBex_ProductMaterialOnTagAddForSetupView(string _callfrom, JalmeBex_T_ProductKind _productkind)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            // Preselects the given kind, while the other constructors leave whatever the shared
            // view model already holds.
            VmJalmeBex_ProductMaterialViewModel.SelectedProductKind = _productkind;
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;

        }


        void GesturesContentView_GestureRecognized(Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }

 
    }
}
