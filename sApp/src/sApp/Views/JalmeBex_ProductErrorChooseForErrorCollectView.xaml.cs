/*
 * Shows a list of product error items bound to a view model taken from DependencyService, hides
 * the navigation bar, and handles gestures on each row. A double tap marks the touched row as
 * selected. A long press toggles that row's selection. Marking a row clears the extra-detail flag
 * and highlight colour on every item, then sets them only on the chosen item, so at most one row
 * is highlighted.
 */
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductErrorChooseForErrorCollectView : ContentPage
    {
        /// <summary>
        /// DependencyService.Get returns a shared global instance by default, so the selection and
        /// CallFrom set here are seen by every page that fetches the same view model.
        /// </summary>
        public JalmeBex_ProductErrorViewModel VmJalmeBex_ProductErrorViewModel { get; set; }

        public JalmeBex_ProductErrorChooseForErrorCollectView()
        {
            this.VmJalmeBex_ProductErrorViewModel = (Xamarin.Forms.DependencyService.Get<JalmeBex_ProductErrorViewModel>());
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            BindingContext = VmJalmeBex_ProductErrorViewModel;
        }

        public JalmeBex_ProductErrorChooseForErrorCollectView(String _callfrom)
        {
            VmJalmeBex_ProductErrorViewModel = (Xamarin.Forms.DependencyService.Get<JalmeBex_ProductErrorViewModel>());
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Sets the caller tag on the shared view model, replacing any earlier value, before
            // the page binds to it.
            VmJalmeBex_ProductErrorViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_ProductErrorViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext is the row's item, so the cast expects every row to be
            // bound to a JalmeBex_T_ProductError.
            var item = (sApp.Models.JalmeBex_T_ProductError)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    // All acts as a loop over every item here, because the lambda always returns
                    // true and never stops the scan early.
                    VmJalmeBex_ProductErrorViewModel.Items.All(c =>
                    {
                        c.IsDisplayExtra = false;
                        return true; // Continue
                    });

                    VmJalmeBex_ProductErrorViewModel.Items.All(c =>
                    {
                        c.ChosenColor = "White";
                        return true; // Continue
                    });


                    VmJalmeBex_ProductErrorViewModel.SelectedItem = item;
                    // The row is found by Id rather than by reference. An entry with this Id must
                    // exist in Items, since FirstOrDefault's result is used directly.
                    VmJalmeBex_ProductErrorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductErrorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    break;
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // Reference comparison: a long press on the row that is already selected
                    // clears every mark. A long press on any other row selects it, the same as a
                    // double tap.
                    if (VmJalmeBex_ProductErrorViewModel.SelectedItem == item)
                    {
                        VmJalmeBex_ProductErrorViewModel.SelectedItem = null;
                        VmJalmeBex_ProductErrorViewModel.Items.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            return true; // Continue
                        });

                        VmJalmeBex_ProductErrorViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true; // Continue
                        });
                    }
                    else
                    {
                        VmJalmeBex_ProductErrorViewModel.Items.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            return true; // Continue
                        });

                        VmJalmeBex_ProductErrorViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true; // Continue
                        });


                        VmJalmeBex_ProductErrorViewModel.SelectedItem = item;
                        VmJalmeBex_ProductErrorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProductErrorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }

                    break;
                // A single tap leaves the selection unchanged.
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    break;
                default:
                    break;
            }
        }
    }
}
