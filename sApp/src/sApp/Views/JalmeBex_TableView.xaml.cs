/*
 * Drives a single-selection highlight over the view model's items from gestures. The page takes
 * its view model from DependencyService and binds to it. The gesture handler clears every item's
 * extra-detail flag and colour before marking one item. A long press always selects the touched
 * item, while a single tap selects it or, if it is already selected, clears the selection.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_TableView : ContentPage
    {
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }
        public JalmeBex_TableView()
        {
            // DependencyService.Get returns a global instance by default, so selection state can
            // outlive this page.
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TableViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Each gesture view's BindingContext is expected to be an JalmeBex_T_Table; the cast
            // throws otherwise.
            var item = (JalmeBex_T_Table)((GesturesContentView)sender).BindingContext;

            // Gesture types other than LongPress and SingleTap match no case and change nothing.
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // The predicate always returns true, so All never stops early and visits every
                    // item; it is used only for this side effect.
                    VmJalmeBex_TableViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_TableViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    VmJalmeBex_TableViewModel.SelectedItem = item;
                    // The touched item must be present in Items with a matching Id; otherwise
                    // FirstOrDefault yields null and this assignment throws.
                    VmJalmeBex_TableViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_TableViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case GestureType.SingleTap:
                    // Tapping the already selected item turns the tap into a toggle that deselects
                    // it.
                    if (VmJalmeBex_TableViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_TableViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_TableViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_TableViewModel.SelectedItem = item;
                        VmJalmeBex_TableViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_TableViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {

                        // Clearing SelectedItem first means no item stays marked as selected once
                        // every item is reset below.
                        VmJalmeBex_TableViewModel.SelectedItem = null;
                        VmJalmeBex_TableViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_TableViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
            }
        }
    }
}
