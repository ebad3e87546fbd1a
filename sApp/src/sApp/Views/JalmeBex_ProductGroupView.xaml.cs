/*
 * Code-behind for a page of product groups where tapping or long-pressing a row highlights one
 * item at a time. The constructor takes the view model from DependencyService and makes it the
 * page's BindingContext. The gesture handler changes IsDisplayExtra, ChosenColor and SelectedItem
 * on that shared view model, and the bindings redraw the rows.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductGroupView : ContentPage
    {
        public JalmeBex_ProductGroupViewModel VmJalmeBex_ProductGroupViewModel { get; set; }
        public JalmeBex_ProductGroupView()
        {
            // Resolved before InitializeComponent and assigned as BindingContext after it.
            VmJalmeBex_ProductGroupViewModel = DependencyService.Get<JalmeBex_ProductGroupViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ProductGroupViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var gestureType = e.GestureType;
            // The cast throws if a row's BindingContext is not a JalmeBex_T_ProductGroup.
            var item = (JalmeBex_T_ProductGroup)((GesturesContentView)sender).BindingContext;

            switch (gestureType)
            {
                // A long tap always selects the item, even if it is already selected.
                case GestureType.LongTap:
                    // All is used only to loop: the lambda returns true, so every item is reset
                    // instead of stopping at the first.
                    VmJalmeBex_ProductGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProductGroupViewModel.SelectedItem = item;
                    // FirstOrDefault gives null if no item has this Id, and setting the property
                    // would then throw.
                    VmJalmeBex_ProductGroupViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductGroupViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;

                case GestureType.SingleTap:
                    {
                        // Reference comparison makes a tap a toggle: tap A selects A, and a second
                        // tap on A clears it.
                        if (VmJalmeBex_ProductGroupViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_ProductGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                            VmJalmeBex_ProductGroupViewModel.SelectedItem = item;
                            VmJalmeBex_ProductGroupViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_ProductGroupViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        }
                        else
                        {
                            VmJalmeBex_ProductGroupViewModel.SelectedItem = null;
                            VmJalmeBex_ProductGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }
                    }
                    break;

                // Confirmed single taps do nothing.
                case GestureType.SingleTapConfirmed:
                    
                    break;

            }
        }
    }
}
