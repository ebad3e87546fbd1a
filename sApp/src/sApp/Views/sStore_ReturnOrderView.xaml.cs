/*
 * Shows the return-order page with the navigation bar hidden, bound to a view model taken from the
 * DependencyService. A long press on a product row toggles that product's checked state in the
 * view model's cart and makes it the selected product.
 */
using System.Linq;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ReturnOrderView : ContentPage
    {
        public sStore_ReturnOrderViewModel VmsStore_ReturnOrderViewModel { get; set; }
        public sStore_ReturnOrderView()
        {
            // The view model is fetched before InitializeComponent so it is ready to become the
            // binding context once the XAML has loaded.
            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_ReturnOrderViewModel;
        }
        public sStore_ReturnOrderView(string command_)
        {
            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_ReturnOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be a sStore_T_Product, or this cast throws an
            // InvalidCastException.
            var row = (Models.sStore_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // The predicate always returns true, so only the first cart item with the
                    // row's Id is toggled and selected. If nothing matches, SelectedProduct
                    // becomes null.
                    VmsStore_ReturnOrderViewModel.SelectedProduct = VmsStore_ReturnOrderViewModel.CartProducts.Where(x => x.Id == row.Id).FirstOrDefault
                        (c =>
                        {
                            // A null value stays null, so that item falls to the unchecked branch.
                            // True becomes false, and false becomes true.
                            c.IsDisplayExtra = (c.IsDisplayExtra == null) ? null : !c.IsDisplayExtra;
                            if (c.IsDisplayExtra == true)
                            {
                                // Checking an item whose quantity is 0 raises it to 1.
                                if (c.Quantity == 0) { c.Quantity = 1; }
                                c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Azure";
                            }
                            else
                            {
                                c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        });
                    break;
            }
        }
    }
}
