/*
 * Handles long presses on rows of the receive-order and return-order lists. Each handler finds the
 * matching item in the view model's collection by Id, flips its checked state, sets its icon and
 * colour to match, and stores it as the selected item; other gesture types are ignored.
 */
using sApp.Favorite;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sStore_Client_OrderListView : ContentPage
    {
        /// <summary>
        /// View model whose collections and selected items these handlers read and write; it must
        /// be set before a long press reaches either handler.
        /// </summary>
        public sStore_Client_OrderViewModel VmsStore_Client_OrderViewModel { get; set; }

        private void ReceiveOrderTabView_GestureRecognized( object sender, XLabs.Forms.Behaviors.GestureResult e )
        {
            XLabs.Forms.Controls.GesturesContentView viewSender = sender as XLabs.Forms.Controls.GesturesContentView;

            var item = viewSender.BindingContext as Models.sStore_T_ReceiveOrder;

            switch ( e.GestureType )
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        // The predicate flips the state and returns true, so FirstOrDefault stops
                        // at the first item with this Id. Only that item is toggled and selected.
                        // If no item has this Id, the selection becomes null.
                        VmsStore_Client_OrderViewModel.SelectedReceiveItem = VmsStore_Client_OrderViewModel.ReceiveItems.Where( x => x.Id == item.Id ).FirstOrDefault( c =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;

                            if ( c.IsDisplayExtra == true )
                            {
                                c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Azure";
                            }
                            else
                            {
                                c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }

                            // Returning true is what makes this item the result. The item is
                            // selected whether it was just checked or unchecked.
                            return true;
                        } );
                        break;       
                    }
            }
        }

        private void ReuturnOrderTabView_GestureRecognized( object sender, XLabs.Forms.Behaviors.GestureResult e )
        {
            XLabs.Forms.Controls.GesturesContentView viewSender = sender as XLabs.Forms.Controls.GesturesContentView;

            var item = viewSender.BindingContext as Models.sStore_T_ReturnOrder;

            switch ( e.GestureType )
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        // Same toggle-and-select step as for receive orders, applied to
                        // ReturnItems and SelectedReturnItem.
                        VmsStore_Client_OrderViewModel.SelectedReturnItem = VmsStore_Client_OrderViewModel.ReturnItems.Where( x => x.Id == item.Id ).FirstOrDefault( c =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;

                            if ( c.IsDisplayExtra == true )
                            {
                                c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Azure";
                            }
                            else
                            {
                                c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }

                            return true;
                        } );
                        break;
                    }
            }
        }
    }
}
