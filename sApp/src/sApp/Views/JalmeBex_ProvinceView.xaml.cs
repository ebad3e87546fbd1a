/*
 * Binds the page to a view model taken from DependencyService and turns gestures on province cards
 * into a single highlighted selection. A double-tap resets the IsDisplayExtra flag and ChosenColor
 * on every row, then selects, expands and colors the touched row. A long-press does the same
 * unless the row is already selected, in which case it clears the selection.
 */
using System.Linq;
using Xamarin.Forms;
using sApp.Models;
using XLabs.Forms.Controls;
using sApp.ViewModels;
using Plugin.Media.Abstractions;
using Plugin.Media;

namespace sApp.Views
{
    public partial class JalmeBex_ProvinceView : ContentPage
    {
        public JalmeBex_ProvinceViewModel VmJalmeBex_ProvinceViewModel { get; set; }
        public JalmeBex_ProvinceView()
        {
            // The view model comes from DependencyService, so the page uses whatever instance is
            // registered there rather than creating one.
            VmJalmeBex_ProvinceViewModel = DependencyService.Get<JalmeBex_ProvinceViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ProvinceViewModel;
        }
        #region Gesture event for ContentView
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // BindingContext of each card is its JalmeBex_T_Province row, set by the CollectionView
            // item template; the cast assumes that template.
            var item = (JalmeBex_T_Province)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.DoubleTap:
                    // The lambda always returns true, so All never stops early and acts as a loop
                    // that visits every item.
                    VmJalmeBex_ProvinceViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProvinceViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProvinceViewModel.SelectedItem = item;
                    // The row is found by matching Id, so the entry in Items whose Id equals the
                    // card's row gets the flag.
                    VmJalmeBex_ProvinceViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProvinceViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case GestureType.LongPress:
                    // A long-press on the card that is already selected toggles it off; on any
                    // other card it acts like a double-tap.
                    if (VmJalmeBex_ProvinceViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_ProvinceViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProvinceViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProvinceViewModel.SelectedItem = item;
                        VmJalmeBex_ProvinceViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProvinceViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_ProvinceViewModel.SelectedItem = null;
                        VmJalmeBex_ProvinceViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProvinceViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                // A single tap falls through to default and changes nothing.
                case GestureType.SingleTap:
                default:
                    break;
            }
        }
        #endregion
    }
}
