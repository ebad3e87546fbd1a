/*
 * Turns long and single taps on product rows into a single selection held in the shared view
 * model. Each row's bound product is read from the tapped control. A long tap always selects it. A
 * single tap toggles it. Selecting first clears every item's extra controls and highlight, then
 * marks the item whose Id matches.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ProductView : ContentPage
    {
        // ViewModel
        public sStore_ProductViewModel VmsStore_ProductViewModel { get; set; }
        public sStore_ProductView()
        {
            // DependencyService.Get returns a shared global instance by default, so the selection
            // and item flags outlive this page.
            VmsStore_ProductViewModel = DependencyService.Get<sStore_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_ProductViewModel;
        }

        // Event Handler

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
           
            // Get item from tapped layout
            sStore_T_Product item = (sStore_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            // Based on recognized gesture type
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongTap:
                    //set all other items to false    
                    VmsStore_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });

                    // All stops at the first false, so the lambda returns true to make it visit
                    // every item and reset each color.
                    VmsStore_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    // The reset above runs before marking the new item, so at most one row is
                    // highlighted at a time.
                    VmsStore_ProductViewModel.SelectedItem = item;

                    // Show extra controls
                    VmsStore_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;

                    // Highlight selected item
                    VmsStore_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";

                    break;
                // Double taps are recognized but leave the selection unchanged.
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    break;

                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The check compares references with the stored selection. For example,
                    // tapping A selects A, tapping A again clears it, and tapping B then moves the
                    // highlight to B.
                    if (VmsStore_ProductViewModel.SelectedItem != item)
                    {
                        //set all other items to false    
                        VmsStore_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });

                        VmsStore_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmsStore_ProductViewModel.SelectedItem = item;

                        // Show extra controls
                        VmsStore_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;

                        // Highlight selected item
                        VmsStore_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";

                    }
                    else
                    {
                        // Clearing the selection lets the next single tap on this same item select
                        // it again.
                        VmsStore_ProductViewModel.SelectedItem = null;
                     
                        // Hide all extra controls
                        VmsStore_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });

                        VmsStore_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    }

                    break;
                // Other gesture types are ignored.
                default:

                    break;
            }
        }
    }
}
