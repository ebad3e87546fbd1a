/*
 * Backs a page whose XAML binds to a receive-order view model taken from DependencyService; both
 * constructors fetch it, hide the navigation bar, build the XAML and then set the view model as
 * binding context. A single tap on a detail row flips that detail's extra display, adjusts its
 * quantity, checkbox icon and color, and makes it the selected detail.
 */
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using sApp.Views;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_PurchaseOrderEditView : ContentPage
    {
        /// <summary>
        /// View model type is named JalmeBex_ReceiveOrderViewMode; both constructors resolve it from
        /// DependencyService, so each page instance shares whatever instance that service returns.
        /// </summary>
        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveOrderViewModel { set; get; }
        public JalmeBex_PurchaseOrderEditView()
        {
            VmJalmeBex_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReceiveOrderViewModel;
        }
        public JalmeBex_PurchaseOrderEditView(string command_)
        {
            VmJalmeBex_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReceiveOrderViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped view's BindingContext must be an JalmeBex_T_ReceiveOrderDetailEx, otherwise
            // the cast throws.
            var item = (JalmeBex_T_ReceiveOrderDetailEx)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            // Only single taps are handled; any other gesture type leaves the details unchanged.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The predicate runs only on details whose Id matches the tapped one and
                    // returns true, so FirstOrDefault stops at the first match: that one detail is
                    // toggled and selected, and with no match SelectedDetailItem becomes null.
                    VmJalmeBex_ReceiveOrderViewModel.SelectedDetailItem =
                        VmJalmeBex_ReceiveOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;

                        if (c.IsDisplayExtra == true)
                        {
                            // Opening a row with quantity 0 sets it to 1, while a quantity of 5
                            // stays 5; closing a row keeps the quantity as it is.
                            if (c.Quantity == 0) c.Quantity = 1;
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }

                        return true;
                    });

                    break;
            }
        }
    }
}
