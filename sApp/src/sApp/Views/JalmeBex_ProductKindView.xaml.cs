/*
 * Code-behind for a product-kind page that lets the user select one row at a time. The constructor
 * takes its view model from DependencyService, hides the navigation bar, builds the XAML and then
 * binds the page to that view model. The gesture handler keeps one selected item: it resets every
 * row's extra panel and colour, then marks the chosen row with IsDisplayExtra and a Wheat
 * background.
 */
using System.Linq;
using elviZo.Models;
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_ProductKindView : ContentPage
    {
        public JalmeBex_ProductKindViewModel VmJalmeBex_ProductKindViewModel { get; set; }

        public JalmeBex_ProductKindView()
        {
            // By default DependencyService.Get returns one shared instance, so the selection state
            // lives in that view model rather than in this page.
            VmJalmeBex_ProductKindViewModel = DependencyService.Get<JalmeBex_ProductKindViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            CloseAllPopup();
            BindingContext = VmJalmeBex_ProductKindViewModel;
        }


        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // This handler must only be attached to a GesturesContentView whose BindingContext is
            // an JalmeBex_T_ProductKind, or the casts throw InvalidCastException.
            JalmeBex_T_ProductKind item = (JalmeBex_T_ProductKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:

                    // All is used as a for-each here: the lambda always returns true, so All never
                    // stops early and visits every item.
                    VmJalmeBex_ProductKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    //Color
                    VmJalmeBex_ProductKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    VmJalmeBex_ProductKindViewModel.SelectedItem = item;
                    // The row is found again by Id in Items, so an item with that Id must be in
                    // Items, or FirstOrDefault yields null and the assignment throws.
                    VmJalmeBex_ProductKindViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;

                    //Color
                    VmJalmeBex_ProductKindViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    break;

                case XLabs.Forms.Controls.GestureType.SingleTap:

                    // Tapping the selected row A again clears the selection and every highlight.
                    // Tapping another row B moves the highlight to B, the same as a long press.
                    if (VmJalmeBex_ProductKindViewModel.SelectedItem == item)
                    {
                        VmJalmeBex_ProductKindViewModel.SelectedItem = null;

                        VmJalmeBex_ProductKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        //Color
                        VmJalmeBex_ProductKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    else
                    {
                        VmJalmeBex_ProductKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        //Color
                        VmJalmeBex_ProductKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_ProductKindViewModel.SelectedItem = item;
                        VmJalmeBex_ProductKindViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;

                        //Color
                        VmJalmeBex_ProductKindViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }

                    break;
            }
        }
    }
}
