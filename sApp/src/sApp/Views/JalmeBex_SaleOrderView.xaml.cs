/*
 * Shows cart rows from a shared return-order view model, which it gets from the DependencyService
 * and binds to the page after hiding the navigation bar. Touching a row finds the cart product
 * with the same Id and updates its selection state. A single tap toggles the row's extra details
 * and checkbox. A long press forces them on and opens a note popup for that product. Whenever a
 * row is marked as chosen, a quantity of zero is raised to one.
 */
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SaleOrderView : ContentPage
    {
        public ViewModels.JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_SaleOrderView()
        {
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Bindings in the loaded XAML resolve against this view model instance.
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        public JalmeBex_SaleOrderView(string command_)
        {
            // Runs the same setup as the parameterless constructor.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        #region CartPopupDetail
        [Obsolete]
        private async void ProductCartListView_GestureRecognized(object sender, GestureResult e)
        {
            // The row's BindingContext tells which product was touched, and its Id is then looked
            // up in CartProducts.
            JalmeBex_T_Product item = (sender as GesturesContentView).BindingContext as JalmeBex_T_Product;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // FirstOrDefault uses the lambda as its predicate, so the state changes apply
                    // only to the first cart entry with that Id. The search stops there because
                    // the lambda returns true. If nothing matches, no entry is changed.
                    VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = true;
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0)
                            {
                                c.Quantity = 1;
                            }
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
                    // The lookup result is replaced by the row's own bound product, so the popup
                    // opens with that item selected even when no cart entry matched.
                    VmJalmeBex_ReturnOrderViewModel.SelectedProduct = item;
                    JalmeBex_ReturnOrderDetailRowNoteView popupPage = new JalmeBex_ReturnOrderDetailRowNoteView();
                    popupPage.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                    };

                    // The popup is pushed onto the Rg.Plugins.Popup stack with animation, and the
                    // handler continues once the push completes.
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage, true);
                    break;

                case GestureType.SingleTap:
                    // Unlike the long press, SelectedProduct keeps the lookup result here, so it
                    // becomes null when no cart entry has the Id.
                    VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        // For example, a shown row with quantity 3 becomes hidden with a blank
                        // white checkbox and keeps quantity 3. A hidden row with quantity 0
                        // becomes shown in Wheat with quantity 1.
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0)
                            {
                                c.Quantity = 1;
                            }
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

                default:
                    break;
            }
        }

        #endregion
    }
}
