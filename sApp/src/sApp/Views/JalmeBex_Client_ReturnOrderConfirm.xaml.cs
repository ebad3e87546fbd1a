/*
 * Shows a return-order confirmation page bound to a view model fetched from DependencyService.
 * Both constructors show the navigation bar, load the XAML, then set the binding context. The
 * second constructor also writes an order number into the view model first.
 */
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using Style = Xamarin.Forms.Style;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReturnOrderConfirm : Xamarin.Forms.ContentPage
    {
        public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_Client_ReturnOrderViewModel { get; set; }

        public JalmeBex_Client_ReturnOrderConfirm()
        {
            // By default, DependencyService.Get returns one global instance, so every page that
            // fetches this view model shares its state.
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;
        }

        public JalmeBex_Client_ReturnOrderConfirm(string orderNo)
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            // This runs before BindingContext is assigned, so bindings read this order number when
            // they first evaluate. Because the instance is shared, the value also replaces OrderNo
            // for any other page holding it.
            VmJalmeBex_Client_ReturnOrderViewModel.OrderNo = orderNo;
            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    break;
                case GestureType.DoubleTap:
                    break;
                case GestureType.LongPress:
                    break;
            }
        }
    }
}
