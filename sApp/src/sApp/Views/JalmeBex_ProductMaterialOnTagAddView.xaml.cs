/*
 * Popup page that hides the navigation bar, builds its XAML layout and binds it to a
 * product-material view model resolved through the Xamarin.Forms DependencyService. One
 * constructor also stores a caller string on that view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Corcav.Behaviors;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialOnTagAddView : PopupPage
    {
        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }

        public JalmeBex_ProductMaterialOnTagAddView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a shared global instance by default, so this page
            // works on the same view model object as other code that resolves it.
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        public JalmeBex_ProductMaterialOnTagAddView(String _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            // Set before BindingContext is assigned, so bindings read this value on their first
            // evaluation.
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
