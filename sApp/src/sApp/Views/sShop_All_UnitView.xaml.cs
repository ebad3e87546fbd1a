/*
 * Highlights one unit in a shared list in response to touch gestures. A double tap selects the
 * touched unit. A long press toggles the selection. Selecting first resets every item's
 * IsDisplayExtra and ChosenColor, then marks the chosen one, so at most one item is ever
 * highlighted.
 */
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_UnitView : ContentPage
    {
        public sShop_All_UnitViewModel VmsShop_All_UnitViewModel { get; set; }
        public sShop_All_UnitView()
        {
            // The view model comes from DependencyService rather than being constructed here, so
            // the selection state lives in that instance.
            VmsShop_All_UnitViewModel = DependencyService.Get<sShop_All_UnitViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();

            BindingContext = VmsShop_All_UnitViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The touched unit is the BindingContext of the gesture view that raised the event.
            var item = ((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext as sShop_T_Unit;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    // All with a lambda that always returns true acts as a for-each. All stops at
                    // the first false, so returning true makes it visit every item.
                    VmsShop_All_UnitViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmsShop_All_UnitViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmsShop_All_UnitViewModel.SelectedItem = item;
                    // The highlight goes on the first item whose Id matches, while the check at 35
                    // compares SelectedItem by reference.
                    VmsShop_All_UnitViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmsShop_All_UnitViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    break;
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // Long-pressing the unit that is already selected clears the selection and
                    // resets every item. Any other unit is selected just as a double tap would
                    // select it.
                    if (VmsShop_All_UnitViewModel.SelectedItem != item)
                    {
                        VmsShop_All_UnitViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_UnitViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmsShop_All_UnitViewModel.SelectedItem = item;
                        VmsShop_All_UnitViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_All_UnitViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    else
                    {
                        VmsShop_All_UnitViewModel.SelectedItem = null;
                        VmsShop_All_UnitViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_UnitViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
            }
        }
    }
}
