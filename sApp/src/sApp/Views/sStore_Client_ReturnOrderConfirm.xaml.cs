/*
 * Shows a return-order confirmation page whose bindings read from a view model obtained through
 * DependencyService rather than created by the page. The string constructor writes the order
 * number onto that view model before making it the binding context, and both constructors show the
 * navigation bar.
 */
using Corcav.Behaviors;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_ReturnOrderConfirm : ContentPage
    {
        public sStore_Client_ReturnOrderViewModel VmsStore_Client_ReturnOrderViewModel { get; set; }
        public sStore_Client_ReturnOrderConfirm()
        {
            // The view model is fetched before InitializeComponent, but it only becomes the
            // binding context after the XAML has loaded.
            VmsStore_Client_ReturnOrderViewModel = DependencyService.Get<sStore_Client_ReturnOrderViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            BindingContext = VmsStore_Client_ReturnOrderViewModel;
        }
        public sStore_Client_ReturnOrderConfirm(string orderNo)
        {
            VmsStore_Client_ReturnOrderViewModel = DependencyService.Get<sStore_Client_ReturnOrderViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            // OrderNo is set before BindingContext is assigned, so bindings read the passed number
            // as soon as the context attaches.
            VmsStore_Client_ReturnOrderViewModel.OrderNo = orderNo;
            BindingContext = VmsStore_Client_ReturnOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Only zoom in, zoom out and one-finger pan have cases here; any other gesture type
            // matches none and leaves the switch.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.ZoomIn:
                    {

                        break;
                    }
                case XLabs.Forms.Controls.GestureType.ZoomOut:
                    {

                        break;
                    }
                case XLabs.Forms.Controls.GestureType.OneFingerPan:
                    {

                        break;
                    }
            }
        }
    }
}
