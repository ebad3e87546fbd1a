/*
 * Backs a page for adding a purchase order. The constructor takes a view model from
 * DependencyService, sets its page title, hides the navigation bar and binds the page to it. A
 * long press on a product cell toggles that product's chosen state in the view model's Products
 * and makes it SelectedItem.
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
    public partial class sShop_PurchaseOrderAddView : ContentPage
    {
        public sShop_Shop_PurchaseOrderViewModel VmsShop_PurchaseOrderViewModel { get; set; }
        public sShop_PurchaseOrderAddView()
        {
            VmsShop_PurchaseOrderViewModel = DependencyService.Get<sShop_Shop_PurchaseOrderViewModel>();
            VmsShop_PurchaseOrderViewModel.PageTitle = "AddPurchaseOrder";
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_PurchaseOrderViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Throws InvalidCastException unless the sender is a GesturesContentView bound to a
            // sShop_T_ProductOrder.
            var item = (sShop_T_ProductOrder)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
            case GestureType.LongPress:
                // The predicate does the toggle and returns true, so only the first product with
                // the same Id changes. SelectedItem becomes null if none matches. Choosing a
                // product with Quantity 0 sets it to 1, while unchoosing leaves Quantity
                // unchanged.
                VmsShop_PurchaseOrderViewModel.SelectedItem = VmsShop_PurchaseOrderViewModel.Products.Where(x => x.Id == item.Id).FirstOrDefault(c => { c.IsDisplayExtra = !c.IsDisplayExtra; if (c.IsDisplayExtra == true) { if (c.Quantity == 0) { c.Quantity = 1; }; c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline; c.ChosenColor = "LightSalmon"; } else { c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline; c.ChosenColor = "White"; } return true; });
                break;
            }
        }
    }
}
