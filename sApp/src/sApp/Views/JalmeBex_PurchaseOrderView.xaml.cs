/*
 * Shows the purchase order page with its navigation bar hidden and binds it to a
 * JalmeBex_ReceiveOrderViewMode fetched from DependencyService. A long press on a product view
 * finds the cart product with the same Id, flips its extra-detail display and checkbox styling,
 * and makes it the view model's SelectedProduct; taps change nothing.
 */
using System.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Models;
using sApp.ViewModels;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_PurchaseOrderView : ContentPage
    {
        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveOrderViewMode { get; set; }
        public JalmeBex_PurchaseOrderView()
        {
            // The page relies on DependencyService being able to supply this view model type;
            // BindingContext is set after InitializeComponent so the XAML bindings resolve against
            // it.
            VmJalmeBex_ReceiveOrderViewMode = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReceiveOrderViewMode;
        }
        public JalmeBex_PurchaseOrderView(string command_)
        {
            VmJalmeBex_ReceiveOrderViewMode = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReceiveOrderViewMode;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender's BindingContext is cast to JalmeBex_T_Product, so a view bound to any other
            // type throws InvalidCastException here.
            var productItem = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // FirstOrDefault runs the toggling lambda as its predicate, and because it
                    // returns true, only the first cart product with a matching Id is changed and
                    // returned; with no match, SelectedProduct becomes null. Example: a product at
                    // quantity 0 goes to quantity 1 with the Wheat checked style, and a second
                    // long press restores the White blank style but leaves quantity at 1.
                    VmJalmeBex_ReceiveOrderViewMode.SelectedProduct = VmJalmeBex_ReceiveOrderViewMode.CartProducts.Where(x => x.Id == productItem.Id).FirstOrDefault(c =>
                       {
                           c.IsDisplayExtra = !c.IsDisplayExtra;
                           if (c.IsDisplayExtra == true)
                           {
                               if (c.Quantity == 0) { c.Quantity = 1; }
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
                // Single and double taps fall through to break, so only a long press alters any
                // state.
                case GestureType.SingleTap:
                case GestureType.DoubleTap:
                    break;
            }
        }
    }
}
