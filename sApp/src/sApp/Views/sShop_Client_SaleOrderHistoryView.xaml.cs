/*
 * Code-behind for an order history page that lets the user expand one sale order row at a time.
 * The constructor resolves the list view model from DependencyService, titles it and binds the
 * page to it. A single tap on a row toggles that row's extra details and highlight and resets
 * every other row.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using System.Linq;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderHistoryView : ContentPage
    {
        public sShop_Client_SaleOrderListViewModel VmsShop_Client_SaleOrderListViewModel { get; set; }

        public sShop_Client_SaleOrderHistoryView()
        {
            VmsShop_Client_SaleOrderListViewModel = DependencyService.Get<sShop_Client_SaleOrderListViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmsShop_Client_SaleOrderListViewModel.PageTitle = "LỊCH SỬ ĐẶT HÀNG";
            BindingContext = VmsShop_Client_SaleOrderListViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an sShop_V_SaleOrder row, or the cast throws.
            Models.sShop_V_SaleOrder selectedRow = (Models.sShop_V_SaleOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    VmsShop_Client_SaleOrderListViewModel.SelectedItem = selectedRow;
                    // All is used as a loop here: the lambda always returns true, so every item is
                    // visited.
                    VmsShop_Client_SaleOrderListViewModel.Items.All(c => {
                        if(c.Id == selectedRow.Id)
                        {
                            // Tapping the already expanded row collapses it back to White; tapping
                            // another row expands that row in LightSalmon.
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra.Value)
                                c.ChosenColor = "LightSalmon";
                            else
                                c.ChosenColor = "White";
                        }
                        else
                        {
                            c.ChosenColor = "White";
                            c.IsDisplayExtra = false;
                        }
                        return true;
                    });                    
                    break;
                // Double taps and long presses are ignored.
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;
                default:
                    break;
            }
        }
    }
}
