/*
 * Shows the client's sale-order tracking page. It takes its list view model from the
 * DependencyService, hides the navigation bar, sets the title and binds the page to it. A long
 * press on a row makes that order the selected item and toggles its details: the row turns
 * LightSalmon when opened and White when closed. Every other order is collapsed and reset to
 * White, so at most one row is ever expanded.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderCurrentView : ContentPage
    {
        public sShop_Client_SaleOrderListViewModel VmsShop_Client_SaleOrderListViewModel { get; set; }

        public sShop_Client_SaleOrderCurrentView()
        {
            // Resolved before InitializeComponent and reused for the title and BindingContext, so
            // the page and its handler share one view model instance.
            VmsShop_Client_SaleOrderListViewModel = DependencyService.Get<sShop_Client_SaleOrderListViewModel>();

            // Setting this to false means that the navigation bar will not be shown on this page
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            VmsShop_Client_SaleOrderListViewModel.PageTitle = "THEO DÕI ĐƠN HÀNG";

            BindingContext = VmsShop_Client_SaleOrderListViewModel;

        }

        /// <summary>
        /// The row's data comes only from the sender's BindingContext, which must be a
        /// sShop_V_SaleOrder. Gestures other than a long press fall through to default and do
        /// nothing.
        /// </summary>
        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Accessing the tapped item using the GesturesContentView's BindingContext
            var item = (sShop_V_SaleOrder)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                // Long press selects the item and shows/hides its details
                case GestureType.LongPress:
                    VmsShop_Client_SaleOrderListViewModel.SelectedItem = item;
                    // All is used only to visit each item; the lambda always returns true, so the
                    // loop never stops early.
                    VmsShop_Client_SaleOrderListViewModel.Items.All((c) =>
                    {
                        if (c.Id == item.Id)
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra.Value)
                            {
                                c.ChosenColor = "LightSalmon";
                            }
                            else
                            {
                                c.ChosenColor = "White";
                            }
                        }
                        else
                        {
                            c.ChosenColor = "White";
                            c.IsDisplayExtra = false;
                        }
                        return true;
                    });
                    break;
                default:
                    break;
            }
        }
    }

}
