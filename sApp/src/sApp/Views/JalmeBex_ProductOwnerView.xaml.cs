/*
 * Code-behind for a page that binds to a view model taken from DependencyService and hides the
 * navigation bar. Double tap on an entry selects it, and long press toggles its selection.
 * Selection is kept in SelectedItem and in each item's IsDisplayExtra and ChosenColor, and every
 * branch clears all items before marking one.
 */
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductOwnerView : ContentPage
    {
        public JalmeBex_ProductOwnerViewModel VmJalmeBex_ProductOwnerViewModel { get; set; }

        public JalmeBex_ProductOwnerView()
        {
            // The view model is fetched before InitializeComponent, and the BindingContext is
            // assigned after it.
            VmJalmeBex_ProductOwnerViewModel = DependencyService.Get<JalmeBex_ProductOwnerViewModel>();
            NavigationPage.SetHasNavigationBar(this , false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ProductOwnerViewModel;
        }

        /// <summary>
        /// Handles double tap and long press on one entry. The entry is taken from the sender's
        /// BindingContext, so each GesturesContentView must be bound to an JalmeBex_T_ProductOwner.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (Models.JalmeBex_T_ProductOwner)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    // All is used only to run the lambda on each item; because the lambda returns
                    // true, All never stops early and visits every item.
                    VmJalmeBex_ProductOwnerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductOwnerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProductOwnerViewModel.SelectedItem = item;
                    // The match is by Id rather than by reference; if no item has that Id,
                    // FirstOrDefault yields null and this assignment throws
                    // NullReferenceException.
                    VmJalmeBex_ProductOwnerViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductOwnerViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case XLabs.Forms.Controls.GestureType.LongPress:

                    // Long pressing an entry other than the current selection selects it exactly
                    // as double tap does.
                    if (VmJalmeBex_ProductOwnerViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_ProductOwnerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductOwnerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductOwnerViewModel.SelectedItem = item;
                        VmJalmeBex_ProductOwnerViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProductOwnerViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        // Long pressing the already selected entry clears the selection and leaves
                        // every item White with its extra part hidden.
                        VmJalmeBex_ProductOwnerViewModel.SelectedItem = null;
                        VmJalmeBex_ProductOwnerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductOwnerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }

                    break;
            }
        }
    }
}
