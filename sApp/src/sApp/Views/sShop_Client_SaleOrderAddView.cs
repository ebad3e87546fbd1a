/*
 * Backs a page for adding products to the cart, bound to a view model from DependencyService,
 * which by default returns one shared instance, so the command source and title set here stay on
 * that instance. A long press on a product row toggles the matching cart entry as chosen and makes
 * it the selected item, while taps change nothing.
 */
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderAddView : ContentPage
    {
        public sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; } = null;

        public sShop_Client_SaleOrderAddView()
        {
            // The view model is set up before InitializeComponent and binding, so the first
            // binding pass already sees CommandFrom and PageTitle.
            this.VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            this.VmsShop_Client_SaleOrderViewModel.CommandFrom = "Client_AddSaleOrder";
            this.VmsShop_Client_SaleOrderViewModel.PageTitle = "THÊM HÀNG VÀO GIỎ";

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Client_SaleOrderViewModel;
        }

        public sShop_Client_SaleOrderAddView(string command_)
        {
            this.VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            // Same setup as the parameterless constructor, but the caller supplies CommandFrom
            // instead of "Client_AddSaleOrder".
            this.VmsShop_Client_SaleOrderViewModel.CommandFrom = command_;
            this.VmsShop_Client_SaleOrderViewModel.PageTitle = "THÊM HÀNG VÀO GIỎ";

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Client_SaleOrderViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var lstContainer = (GesturesContentView)sender;
            // The row's BindingContext must be a product, or this cast throws
            // InvalidCastException.
            var item = (Models.sShop_T_Product)lstContainer.BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // The predicate flips state and returns true, so only the first cart entry
                        // with this Id is toggled and selected; with no match, SelectedItem
                        // becomes null.
                        this.VmsShop_Client_SaleOrderViewModel.SelectedItem = VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault((c) =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;

                            if (c.IsDisplayExtra == true)
                            {
                                // A newly chosen entry gets at least quantity 1: 0 becomes 1,
                                // while 3 stays 3.
                                if (c.Quantity == 0)
                                {
                                    c.Quantity = 1;
                                }
                                c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "LightSalmon";
                            }
                            else
                            {
                                c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }

                            return true;
                        });
                    }
                    break;
                case GestureType.SingleTap:
                case GestureType.DoubleTap:
                    break;
                default:
                    return;
            }
        }
    }
}
