/*
 * Code-behind for a Xamarin.Forms page whose list rows raise XLabs gesture events that select
 * items held by a return-order view model. The constructor fetches that view model through
 * DependencyService and makes it the page's binding context, so every handler reads and writes the
 * same shared object. Each handler takes the row's bound item, finds the first item with the same
 * Id in one of the view model's collections, updates that item's display flags and stores it as
 * the current selection. A long press on a cart product also opens a popup page once the selection
 * is set.
 */
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        /// <summary>
        /// State shared by all handlers. DependencyService.Get with its default fetch target
        /// returns the one global instance for the type, so other pages that resolve it see the
        /// same collections and selection.
        /// </summary>
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_SaleOrderListView()
        {
            // Fetched first so it is ready to become the BindingContext once InitializeComponent
            // has built the XAML controls.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        /// <summary>
        /// Handles gestures on cart rows. A tap toggles the matching cart product, while a long
        /// press forces it selected and then opens the row-note popup.
        /// </summary>
        [Obsolete]
        async void ProductCartListView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender must be a GesturesContentView bound to an JalmeBex_T_Product, or this cast
            // throws.
            var item = (JalmeBex_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        // FirstOrDefault runs the lambda on matching products only until it
                        // returns true, so only the first product with this Id is updated and
                        // returned, and with no match SelectedProduct becomes null. The lambda
                        // sets IsDisplayExtra to true before testing it, so a long press always
                        // leaves the product marked: for example, Quantity 0 becomes 1 and the
                        // caption shows the checked box.
                        VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                        {
                            c.IsDisplayExtra = true;
                            if (c.IsDisplayExtra == true)
                            {
                                // A product marked with no quantity gets a minimum of 1, while a
                                // non-zero quantity such as 3 is kept.
                                if (c.Quantity == 0) c.Quantity = 1;
                                c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        });
                        // Overwrites the lookup result with the row's own bound object, so
                        // SelectedProduct is set before the popup is awaited even when the cart
                        // holds no product with that Id.
                        VmJalmeBex_ReturnOrderViewModel.SelectedProduct = item;
                        // Rg.Plugins.Popup shows the page as a popup over this one, and the scale
                        // animation enters from the right and leaves to the left.
                        await PopupNavigation.PushAsync(new JalmeBex_ReturnOrderDetailRowNoteView()
                        {
                            Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                            {
                                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                            }
                        });
                        break;
                    }
                case XLabs.Forms.Controls.GestureType.Tap:
                    {
                        VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                        {
                            // Any value that is not true becomes true and true becomes false, so a
                            // first tap selects and a second tap deselects. Deselecting restores
                            // the blank checkbox and white color but leaves Quantity unchanged.
                            c.IsDisplayExtra = !(c.IsDisplayExtra == true);
                            if (c.IsDisplayExtra == true)
                            {
                                if (c.Quantity == 0) c.Quantity = 1;
                                c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        });
                        break;
                    }
                default: break;
            }
        }
        /// <summary>
        /// Tap-only handler for rows awaiting confirmation that ignores other gestures. It resolves
        /// a return order instead of a product and updates SelectedItem.
        /// </summary>
        [Obsolete]
        void OrderWait4ConfirmListView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_ReturnOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.Tap:
                    // Same first-match toggle as the cart tap, run against OrderWait4ConfirmItems,
                    // and no match sets SelectedItem to null.
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem = VmJalmeBex_ReturnOrderViewModel.OrderWait4ConfirmItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !(c.IsDisplayExtra == true);
                        if (c.IsDisplayExtra == true)
                        {
                            // Selecting an order whose Quantity is zero sets it to 1, as for cart
                            // products.
                            if (c.Quantity == 0) c.Quantity = 1;
                            c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Same tap toggle as the confirmation list, but for OrderWait4ShipItems. The list handlers
        /// all write the same SelectedItem, so the last tap in any list decides it.
        /// </summary>
        [Obsolete]
        void OrderWait4ShipListView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_ReturnOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.Tap:
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem = VmJalmeBex_ReturnOrderViewModel.OrderWait4ShipItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !(c.IsDisplayExtra == true);
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0) c.Quantity = 1;
                            c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Tap toggle for Order4ShippingItems, following the same rules as the other order lists.
        /// </summary>
        [Obsolete]
        void Order4ShippingListView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_ReturnOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.Tap:
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem = VmJalmeBex_ReturnOrderViewModel.Order4ShippingItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !(c.IsDisplayExtra == true);
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0) c.Quantity = 1;
                            c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Tap toggle for Order4DeliveredItems. Deselecting restores the blank checkbox and white
        /// color but does not clear SelectedItem, which still points at the toggled order.
        /// </summary>
        [Obsolete]
        void Order4DeliveredListView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_ReturnOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.Tap:
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem = VmJalmeBex_ReturnOrderViewModel.Order4DeliveredItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !(c.IsDisplayExtra == true);
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0) c.Quantity = 1;
                            c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                default: break;
            }
        }
    }
}
