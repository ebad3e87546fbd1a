/*
 * Shows product error items from a view model supplied by DependencyService, and turns long-press
 * and tap gestures on each row into a single highlighted selection. Long press always selects the
 * touched item, while a tap on the already selected item clears the selection. Each selection
 * first resets every item to collapsed and White, then expands the chosen item and colours it
 * Wheat.
 */
using System.Linq;
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductErrorView : ContentPage
    {
        public JalmeBex_ProductErrorViewModel VmJalmeBex_ProductErrorViewModel { get; set; }
        public JalmeBex_ProductErrorView()
        {
            // The gesture handler uses this same instance, which is also the page's binding
            // context.
            VmJalmeBex_ProductErrorViewModel = DependencyService.Get<JalmeBex_ProductErrorViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ProductErrorViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Each gesture view is bound to the row item it displays.
            var item = (Models.JalmeBex_T_ProductError)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All is used only for its side effect; returning true keeps it from stopping
                    // early, so every item is reset.
                    VmJalmeBex_ProductErrorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductErrorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProductErrorViewModel.SelectedItem = item;
                    // The first item in Items with the touched item's Id gets the expanded area
                    // and the Wheat highlight.
                    VmJalmeBex_ProductErrorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductErrorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The object casts force a reference comparison, so only the exact selected
                    // instance counts as a repeat tap.
                    if ((object)VmJalmeBex_ProductErrorViewModel.SelectedItem == (object)item) //unselected
                    {
                        VmJalmeBex_ProductErrorViewModel.SelectedItem = null;
                        VmJalmeBex_ProductErrorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductErrorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    else //selected
                    {
                        // Same reset-then-highlight sequence as the long-press case.
                        VmJalmeBex_ProductErrorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductErrorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductErrorViewModel.SelectedItem = item;
                        VmJalmeBex_ProductErrorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProductErrorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    break;
            }
        }
    }
}
