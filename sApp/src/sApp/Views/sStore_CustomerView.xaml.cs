/*
 * Customer list page that gets its view model from DependencyService, hides the navigation bar and
 * binds to it. A long press on a row selects that customer, showing its extra content with an
 * Azure highlight and resetting every other row to hidden and White. A long press on the already
 * selected customer clears the selection and resets all rows.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using ZXing.Mobile;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Models;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_CustomerView : ContentPage
    {
        public sStore_CustomerViewModel VmsStore_CustomerViewModel { get; set; }

        public sStore_CustomerView(string title)
        {
            VmsStore_CustomerViewModel = DependencyService.Get<sStore_CustomerViewModel>();
            VmsStore_CustomerViewModel.PageTitle = title;

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmsStore_CustomerViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var view = (GesturesContentView)sender;
            var selected = (sStore_T_Customer)view.BindingContext;

            // Only long presses change the selection; taps and other gestures leave it as it is.
            if (e.GestureType != GestureType.LongPress)
            {
                return;
            }

            if (VmsStore_CustomerViewModel.SelectedItem != selected)
            {
                //Remove IsDisplayExtra from all Items,Refresh all Items highlight back to white
                VmsStore_CustomerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                VmsStore_CustomerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                VmsStore_CustomerViewModel.SelectedItem = selected;

                // Matched by Id, so the flag is set on the Items entry whose Id equals that of the
                // pressed row's bound customer.
                VmsStore_CustomerViewModel.Items.Where(s => s.Id == selected.Id)
                    .FirstOrDefault()
                    .IsDisplayExtra = true;

                VmsStore_CustomerViewModel.Items.Where(x => x.Id == selected.Id)
                    .FirstOrDefault()
                    .ChosenColor = "Azure";
                return;
            }

            // Reached when the pressed customer is already selected, so a second long press
            // deselects it.
            VmsStore_CustomerViewModel.SelectedItem = null;
            // All is used only to visit every item; each lambda returns true so no item is
            // skipped.
            VmsStore_CustomerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
            VmsStore_CustomerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
        }


    }
}
