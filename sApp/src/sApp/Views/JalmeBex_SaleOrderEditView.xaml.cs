/*
 * Shows an editing page bound to a return-order view model fetched from DependencyService, and
 * turns long-press and tap gestures on cart rows into selection changes on that view model. Both
 * constructors build the page the same way: they look up the view model, hide the navigation bar,
 * load the XAML and then bind. A long press marks the row's matching cart product as chosen and
 * opens a popup page for the row. A single tap toggles the chosen state of the matching detail
 * item in place.
 */
using Rg.Plugins.Popup.Pages;
using sApp.Favorite;
using sApp.Models;
using sApp.Resources;
using sApp.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderEditView : ContentPage
    {        
        /// <summary>
        /// Kept so the gesture handler works on the same instance the page is bound to;
        /// DependencyService.Get returns a shared global instance by default.
        /// </summary>
        public ViewModels.JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        public JalmeBex_SaleOrderEditView()
        {
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>();            

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        public JalmeBex_SaleOrderEditView(string command_)
        {            
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();          

            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        [System.Obsolete]
        private async void ProductCartListView_GestureRecognized(object sender, GestureResult e)
        {
            // The row's binding context is taken to be its detail item; the cast throws if the
            // gesture comes from another view or from a row bound to a different type.
            var item = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:                    
                        // FirstOrDefault runs a predicate that changes the item and returns true,
                        // so only the first cart product with the row's Id is updated and
                        // returned. If no product has that Id, nothing changes and SelectedProduct
                        // becomes null.
                        VmJalmeBex_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                        {
                            c.IsDisplayExtra = true;
                            if (c.IsDisplayExtra == true)
                            {
                                // A chosen row gets at least one unit: a quantity of 0 becomes 1,
                                // while 3 stays 3.
                                if (c.Quantity == 0) c.Quantity = 1;                                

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

                    // The selected detail item is the pressed row itself, not the cart product
                    // found above.
                    VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = item;

                    var page = new JalmeBex_ReturnOrderDetailRowNoteView();
                    page.Animation = new ScaleAnimation
                    {
                        PositionIn = MoveAnimationOptions.Right,
                        PositionOut = MoveAnimationOptions.Left
                    };
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(page);                                  
                 
                    break;
                    
                case GestureType.SingleTap:                    
                        // Same first-match pattern, but on DetailItems and as a toggle: a first
                        // tap marks the item chosen (Wheat, quantity at least 1), and a second tap
                        // resets the mark to White while keeping the quantity.
                        VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra == true)
                            {
                                if (c.Quantity == 0) c.Quantity = 1;                          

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

            }
        }
    
    }
}
