/*
 * Shows a return order's detail lines for editing and lets the user mark lines by gesture. The
 * page takes its view model from the DependencyService and binds to it, so every edit lands on
 * that shared view model's detail items. A single tap switches a line between chosen and not
 * chosen. A long press always marks the line as chosen, then opens a note popup for it.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_ReturnOrderEditView : ContentPage
    {
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        //--------------------------------------------------------------------
        public JalmeBex_ReturnOrderEditView()
        {
            // DependencyService.Get returns a shared global instance by default, so other pages
            // that fetch this view model see the same detail items and selection.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Setting the binding context after InitializeComponent means the XAML bindings
            // resolve against the fetched view model.
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        //--------------------------------------------------------------------
        public JalmeBex_ReturnOrderEditView(string command_)
        {
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        //--------------------------------------------------------------------
        [Obsolete]
        private async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Each gesture view's BindingContext must be an JalmeBex_T_ReturnOrderDetailEx, or this
            // cast throws.
            var item = (JalmeBex_T_ReturnOrderDetailEx)(((GesturesContentView)sender).BindingContext);

            // Gesture types other than long press and single tap fall through with no effect.
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // The predicate changes the item and then returns true, so FirstOrDefault
                    // stops at the first detail item with a matching Id. Only that item is
                    // updated, and it becomes the result, or null if no Id matches.
                    VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems
                                                                                     .Where(x => x.Id == item.Id)
                                                                                     .FirstOrDefault(c => {
                        c.IsDisplayExtra = true;
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0) c.Quantity = 1; // số lượng tối thiểu luôn là 1
                                                                 // Hiển thị icon check
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            // Wheat marks a chosen row. White, set below, marks a row that is not
                            // chosen.
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    // This replaces the lookup result with the item bound to the gesture view,
                    // before the popup opens.
                    VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = item;
                    var page = new JalmeBex_ReturnOrderDetailRowNoteView { Animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                    }
                    };
                    // The popup is pushed with animation, and the handler waits for the push to
                    // finish.
                    await PopupNavigation.PushAsync(page, true);


                    break;
                // A single tap only toggles the line's state and opens no popup.
                case GestureType.SingleTap:
                    VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems
                                                                .Where(x => x.Id == item.Id)
                                                                .FirstOrDefault(c => {
                        // For example, a line that is not chosen and has a quantity of 0 becomes
                        // chosen with a quantity of 1. Tapping it again clears the check and sets
                        // the colour back to White, but keeps the quantity of 1.
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.Quantity == 0) c.Quantity = 1; // số lượng tối thiểu luôn là 1
                                                                 // Hiển thị icon check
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
