/*
 * Shows a list of customers and lets the user pick one with a single tap. The constructor fetches
 * the view model from the dependency service, records which caller opened the page and binds the
 * page to it. Each single tap toggles the selection. Tapping a different customer clears the extra
 * details and highlight on every row, then selects and highlights the tapped one. Tapping the
 * selected customer again clears the selection and all highlights.
 */
using Corcav.Behaviors;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_CustomerChooseView : ContentPage
    {
        public JalmeBex_CustomerViewModel VmJalmeBex_CustomerViewModel { get; set; }


        public JalmeBex_CustomerChooseView(string _callfrom)
        {
            // With the default fetch target this returns one shared instance, so CallFrom and the
            // selection carry over between pages built this way.
            VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
            VmJalmeBex_CustomerViewModel.CallFrom = _callfrom;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_CustomerViewModel;
        }


        private void ItemsListView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (sender as GesturesContentView).BindingContext as JalmeBex_T_Customer;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    if (VmJalmeBex_CustomerViewModel.SelectedItem != item)
                    {
                        // The lambda returns true so that All never stops early, which makes it
                        // visit every item.
                        VmJalmeBex_CustomerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_CustomerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_CustomerViewModel.SelectedItem = item;
                        // The row to mark is found by matching Id, not by object reference.
                        VmJalmeBex_CustomerViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_CustomerViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_CustomerViewModel.SelectedItem = null;
                        VmJalmeBex_CustomerViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_CustomerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                // Double tap and long press are recognised but change nothing.
                case GestureType.DoubleTap:
                case GestureType.LongPress:
                    break;
            }
        }

    }
}
