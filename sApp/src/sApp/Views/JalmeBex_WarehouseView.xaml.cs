/*
 * Shows a warehouse list page whose rows react to touch gestures and highlights the chosen row.
 * The constructor takes a view model from the DependencyService and binds the page to it. The
 * gesture handler finds the row's warehouse item and updates the view model's selected item and
 * the item's display flags. A long press always selects the row, while a single tap toggles
 * between selecting and clearing.
 */
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WarehouseView : ContentPage
    {
        public JalmeBex_WarehouseViewModel VmJalmeBex_WarehouseViewModel { set; get; }

        public JalmeBex_WarehouseView()
        {
            // The view model is fetched before InitializeComponent, so it is already set when it
            // becomes the BindingContext below.
            VmJalmeBex_WarehouseViewModel = DependencyService.Get<JalmeBex_WarehouseViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_WarehouseViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The gesture view's BindingContext is the row's warehouse item, so the cast fails if
            // a row is bound to anything else.
            Models.JalmeBex_T_Warehouse item = (Models.JalmeBex_T_Warehouse)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All visits every item here only because the lambda always returns true;
                    // returning false would stop the loop early.
                    VmJalmeBex_WarehouseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_WarehouseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_WarehouseViewModel.SelectedItem = item;
                    // The match is made by Id, so the flag is set on the Items entry with the same
                    // Id as the tapped item.
                    VmJalmeBex_WarehouseViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_WarehouseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:

                    //select
                    if (VmJalmeBex_WarehouseViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_WarehouseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_WarehouseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_WarehouseViewModel.SelectedItem = item;
                        VmJalmeBex_WarehouseViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_WarehouseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    }
                    else
                    {
                        // Tapping the selected row again clears the selection and resets every row
                        // to its plain white state.
                        VmJalmeBex_WarehouseViewModel.SelectedItem = null;
                        VmJalmeBex_WarehouseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_WarehouseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                // Double taps are ignored.
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    break;
                default:
                    break;
            }
        }
    }
}
