/*
 * Builds the page for adding products to a cart, with a sale-order view model as its binding
 * context. Each constructor tells the view model which command opened the page before the XAML is
 * loaded and bound. A long press on a product toggles whether the matching cart entry is chosen,
 * making sure its quantity is at least 1 and switching its checkbox icon and colour. The other
 * gestures do nothing.
 */
using Syncfusion.XlsIO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using ZXing.Net.Mobile.Forms;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_SaleOrderAddView : ContentPage
    {
        /// <summary>
        /// DependencyService.Get returns a global shared instance by default, so every page built
        /// here works on the same view model, and each new page overwrites its CommandFrom and
        /// PageTitle.
        /// </summary>
        public elviZo.ViewModels.sShop_Shop_SaleOrderViewModel VmsShop_Shop_SaleOrderViewModel { get; set; }

        public sShop_Shop_SaleOrderAddView()
        {
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<elviZo.ViewModels.sShop_Shop_SaleOrderViewModel>();
            VmsShop_Shop_SaleOrderViewModel.CommandFrom = "Shop_AddSaleOrder";
            VmsShop_Shop_SaleOrderViewModel.PageTitle = "THÊM HÀNG VÀO GIỎ";

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmsShop_Shop_SaleOrderViewModel;
            Title = "Tạo đơn hàng";

            // Each time the page appears, RefreshUICommand on the bound view model runs, because
            // the binding resolves against BindingContext.
            var eventToCommandBehavior = new Corcav.Behaviors.EventToCommand
            {
                EventName = "Appearing",
            };
            eventToCommandBehavior.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, "RefreshUICommand");

            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, new Corcav.Behaviors.BehaviorCollection
            {
                eventToCommandBehavior,
            });
        }


        /// <summary>
        /// Unlike the parameterless constructor, this one leaves Title unset and adds no
        /// refresh-on-appearing behaviour.
        /// </summary>
        public sShop_Shop_SaleOrderAddView(string command_)
        {
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<elviZo.ViewModels.sShop_Shop_SaleOrderViewModel>();
            VmsShop_Shop_SaleOrderViewModel.CommandFrom = command_;
            VmsShop_Shop_SaleOrderViewModel.PageTitle = "THÊM HÀNG VÀO GIỎ";

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The casts throw if the sender or its BindingContext is not the expected type.
            var grid = (GesturesContentView)sender;
            var item = (sApp.Models.sShop_T_Product)grid.BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // The predicate toggles its argument and then returns true, so only the
                        // first cart product with the same Id changes and becomes SelectedItem. If
                        // no product matches, SelectedItem becomes null. For example, a product
                        // with quantity 0 that is toggled on gets quantity 1.
                        VmsShop_Shop_SaleOrderViewModel.SelectedItem = VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c => {  

                            c.IsDisplayExtra = !c.IsDisplayExtra;

                            if(c.IsDisplayExtra == true)
                            {
                                if(c.Quantity == 0)
                                {
                                    c.Quantity = 1;
                                }
                                
                                c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "LightSalmon";
                            }
                            else{
                                c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }

                            return true;

                        });
                    }
                    break;
                // Single and double taps are ignored.
                case GestureType.SingleTap:
                    
                    break;
                case GestureType.DoubleTap:
                    break;
                default:
                    break;
            }
        }
    }
}
