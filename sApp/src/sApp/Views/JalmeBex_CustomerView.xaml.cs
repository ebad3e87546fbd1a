/*
 * Shows customer items from a view model obtained through DependencyService and toggles a single
 * selection when a row is tapped. Tapping a new row collapses and whitens every row, then expands
 * the tapped one and colours it "Wheat"; tapping the selected row again clears the selection and
 * resets all rows.
 */
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    public partial class JalmeBex_CustomerView : ContentPage
    {
        public JalmeBex_CustomerViewModel VmJalmeBex_CustomerViewModel { get; set; }
        public JalmeBex_CustomerView(string title)
        {
            VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
            VmJalmeBex_CustomerViewModel.PageTitle = title;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = VmJalmeBex_CustomerViewModel;
        }
        private void ItemsListView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender must be a GesturesContentView whose BindingContext is a
            // JalmeBex_T_Customer, otherwise the cast throws.
            var item = (JalmeBex_T_Customer)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                // Only single taps are handled; other gesture types do nothing.
                case GestureType.SingleTap:
                    if (VmJalmeBex_CustomerViewModel.SelectedItem != item)
                    {
                        // All is used for its side effect; the delegate returns true so every item
                        // is visited.
                        VmJalmeBex_CustomerViewModel.Items.All(delegate (JalmeBex_T_Customer c) { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_CustomerViewModel.Items.All(delegate (JalmeBex_T_Customer c) { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_CustomerViewModel.SelectedItem = item;

                        // The item is looked up by Id, so the first item with that Id is expanded
                        // and highlighted.
                        VmJalmeBex_CustomerViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_CustomerViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        // Tapping the already selected item deselects it.
                        VmJalmeBex_CustomerViewModel.SelectedItem = null;
                        VmJalmeBex_CustomerViewModel.Items.All(delegate (JalmeBex_T_Customer c) { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_CustomerViewModel.Items.All(delegate (JalmeBex_T_Customer c) { c.ChosenColor = "White"; return true; });
                    }
                    break;
            }
        }
    }
}
