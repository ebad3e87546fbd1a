/*
 * Shows a return order's cart products and handles touch gestures on their rows. Both constructors
 * bind the page to one shared view model and hide the navigation bar. A tap toggles a cart entry's
 * selected state, sets its quantity to 1 if it had none, and switches its checkbox icon and
 * colour. A long press forces the selected state and then opens a note popup for the product.
 */
using System;
using System.Linq;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.Licensing;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_CartView: ContentPage
    {
        
		 /// <summary>
		 /// Fetched as the global instance, so every page that fetches it the same way works on
		 /// this same object.
		 /// </summary>
		 public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_Client_ReturnOrderViewModel { get; set; }

        
        public JalmeBex_Client_CartView()
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
			
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;
            
        }

        /// <summary>
        /// Sets up the page exactly as the parameterless constructor does.
        /// </summary>
        public JalmeBex_Client_CartView(string command_)
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
			
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;
            
        }

        [Obsolete]
		private async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Each row's gesture view is bound to one product; the cast throws if the binding
            // context is another type.
            var item = (JalmeBex_T_Product)((GesturesContentView) sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // FirstOrDefault runs the lambda on cart entries with this Id and stops at the
                    // first one, because the lambda returns true. For example, an entry with
                    // Quantity 0 ends with IsDisplayExtra true, Quantity 1 and the Wheat checked
                    // box.
                    VmJalmeBex_Client_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = true;
                        if (c.IsDisplayExtra == true && c.Quantity == 0)
                        {
                            c.Quantity = 1;
                        }

                        if (c.IsDisplayExtra == true)
                        {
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
                    // Replaces the cart entry found above, so the popup sees the gestured item
                    // itself as SelectedProduct.
                    VmJalmeBex_Client_ReturnOrderViewModel.SelectedProduct = item;
                    var view = new JalmeBex_ReturnOrderDetailRowNoteView();
                    // The popup scales in from the right and out to the left.
                    view.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation()
                    {
                        PositionIn =Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                        PositionOut =Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                    };
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(view);
                    break;
                case GestureType.Tap:
                    // If no cart entry has this Id, SelectedProduct becomes null and nothing is
                    // toggled.
                    VmJalmeBex_Client_ReturnOrderViewModel.SelectedProduct = VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        // A second tap clears the flag and restores the blank White checkbox, but
                        // keeps the quantity already set.
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true && c.Quantity == 0)
                        {
                            c.Quantity = 1;
                        }

                        if (c.IsDisplayExtra == true)
                        {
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
