/*
 * Popup page that hides the navigation bar and binds to the app-wide warehouse view model, and
 * whose second constructor also stores the caller string on that view model.
 */
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WarehouseChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_WarehouseViewModel VmJalmeBex_WarehouseViewModel { get; set; }
        public JalmeBex_WarehouseChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // GlobalInstance hands back the same shared view model on every fetch, so state set on
            // it is seen by every page that fetches it.
            VmJalmeBex_WarehouseViewModel = DependencyService.Get<JalmeBex_WarehouseViewModel>(DependencyFetchTarget.GlobalInstance);
            BindingContext = VmJalmeBex_WarehouseViewModel;

        }

        public JalmeBex_WarehouseChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_WarehouseViewModel = DependencyService.Get<JalmeBex_WarehouseViewModel>(DependencyFetchTarget.GlobalInstance);
            // Because the instance is shared, this replaces any CallFrom value left by an earlier
            // caller.
            VmJalmeBex_WarehouseViewModel.CallFrom = _callfrom; 
            BindingContext = VmJalmeBex_WarehouseViewModel;

        }

        void GesturesContentView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
