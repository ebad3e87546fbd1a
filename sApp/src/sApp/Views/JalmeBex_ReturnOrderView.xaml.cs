/*
 * Shows a return-order page bound to a view model from DependencyService, and reacts to gestures
 * on product rows. Each gesture reads the row's product from its BindingContext and finds the
 * first cart product with the same Id. A single tap toggles that cart product's selection, sets
 * its quantity to at least one when selected, and switches its checkbox icon and colour. A long
 * press always marks it selected and then opens a row-note popup.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using sApp.ViewModels;
using sApp.Models;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Animations;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderView : ContentPage
    {
        /// <summary>
        /// The page and the popup work through this shared view model: the gesture handler writes
        /// SelectedProduct and changes cart products through it.
        /// </summary>
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_ReturnOrderView()
        {
            // The view model is fetched before InitializeComponent, so it already exists when the
            // XAML is built and when BindingContext is set.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        /// <summary>
        /// Builds the page the same way as the parameterless constructor; command_ is not read.
        /// </summary>
        public JalmeBex_ReturnOrderView(string command_)
        {

            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        [Obsolete]
        private async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender's BindingContext must be a JalmeBex_T_Product, or this cast throws.
            JalmeBex_T_Product item = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // The predicate returns true, so FirstOrDefault stops at the first match and
                    // changes only that one. If no cart product has this Id, nothing is changed.
                    VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(
                        c =>
                        {
                            c.IsDisplayExtra = true;
                            if (c.IsDisplayExtra == true)
                            {
                                // The quantity goes from 0 to 1 so a selected product is never
                                // returned with a quantity of zero. For example, 0 becomes 1,
                                // while 3 stays 3.
                                if (c.Quantity == 0)
                                {
                                    c.Quantity = 1;
                                }
                                c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        }
                    );
                    // This replaces the cart match with the tapped row item, so the popup works on
                    // the row's own object.
                    VmJalmeBex_ReturnOrderViewModel.SelectedProduct = item;
                    var openPage = new JalmeBex_ReturnOrderDetailRowNoteView();
                    openPage.Animation = new ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                    };
                    // The page is pushed as a popup, which slides in from the right and out to the
                    // left.
                    await PopupNavigation.PushAsync(openPage);
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // If no cart product matches, SelectedProduct becomes null.
                    VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(
                        c =>
                        {
                            // Each tap flips the flag. For example, a second tap on a selected row
                            // clears it and sets its colour back to White, but leaves the quantity
                            // as it is.
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra == true)
                            {
                                if (c.Quantity == 0)
                                {
                                    c.Quantity = 1;
                                }
                                c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        }
                    );
                    break;

            }
        }
    }
}
