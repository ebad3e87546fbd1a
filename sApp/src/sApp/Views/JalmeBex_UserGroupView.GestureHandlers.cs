/*
 * Handles gestures on list rows. A long press or single tap makes the row's JalmeBex_T_UserGroup
 * the view model's SelectedItem, shows its extra content and colors it "Wheat", while every other
 * item reverts to "White". A single tap on the already selected item clears the selection instead.
 * VmJalmeBex_UserGroupViewModel must be assigned before any gesture arrives.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_UserGroupView : ContentPage
    {
        public JalmeBex_UserGroupViewModel VmJalmeBex_UserGroupViewModel { get; set; }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an JalmeBex_T_UserGroup; any other binding makes
            // this cast throw.
            var item = (JalmeBex_T_UserGroup)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                // if Press more than 1 sec
                case GestureType.LongPress:
                    // All is used here only to visit every item, because the lambda always returns
                    // true. Resetting every item before highlighting leaves at most the tapped
                    // item marked.
                    VmJalmeBex_UserGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_UserGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    VmJalmeBex_UserGroupViewModel.SelectedItem = item;
                    // The lookup matches by Id, so the flag is set on the entry held in Items even
                    // if the bound object is a different instance.
                    VmJalmeBex_UserGroupViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_UserGroupViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                // A double tap changes nothing.
                case GestureType.DoubleTap:
                    break;

                case GestureType.SingleTap:
                    // Tapping the selected item a second time toggles it off, so no item stays
                    // highlighted.
                    if (VmJalmeBex_UserGroupViewModel.SelectedItem == item)
                    {
                        VmJalmeBex_UserGroupViewModel.SelectedItem = null;
                        VmJalmeBex_UserGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_UserGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    else
                    {
                        VmJalmeBex_UserGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_UserGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_UserGroupViewModel.SelectedItem = item;
                        VmJalmeBex_UserGroupViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_UserGroupViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    break;
            }
        }
    }
}
