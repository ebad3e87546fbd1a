/*
 * Binds a page to a JalmeBex_TagAsignViewModel fetched from DependencyService, calls its UpdateIn
 * and UpdateOut as the page appears and disappears, and turns long presses on rows of two lists
 * into a single selection. A long press on a row that is not the current SelectedItem resets every
 * row in that list, stores the row as SelectedItem and marks the first row with the same Id in
 * Wheat with its extra content shown. Pressing the selected row again clears SelectedItem and
 * resets that list to White. Both lists share the one SelectedItem.
 */
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;


namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductStockMoveView : ContentPage
    {
        /// <summary>
        /// Set in each constructor from DependencyService.Get with no fetch target, which by
        /// default returns one global instance, so every construction of this page receives the
        /// same view model object.
        /// </summary>
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }

        public JalmeBex_ProductStockMoveView()
        {
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }

        public JalmeBex_ProductStockMoveView(string title)
        {

            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();

            // The title is written before BindingContext is assigned, so bindings see it on the
            // first bind. Because the view model is shared, this also replaces the title any
            // earlier page had set.
            VmJalmeBex_TagAsignViewModel.PageTitle = title;

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_TagAsignViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs each time the page becomes visible, not only after construction.
            VmJalmeBex_TagAsignViewModel.UpdateIn();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            VmJalmeBex_TagAsignViewModel.UpdateOut();
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast runs before the gesture check, so a sender whose BindingContext is not an
            // JalmeBex_T_Tag throws even on gestures other than a long press.
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            if (e.GestureType != GestureType.LongPress) return;


            if (VmJalmeBex_TagAsignViewModel.SelectedItem != item)
            {
                // All is used only to visit every row: the lambda always returns true, so
                // enumeration never stops early.
                VmJalmeBex_TagAsignViewModel.Items.All(c =>
                {
                    c.IsDisplayExtra = false;
                    c.ChosenColor = "White";

                    return true;
                });

                VmJalmeBex_TagAsignViewModel.SelectedItem = item;

                // FirstOrDefault stops at the first row whose Id matches, so only one row is
                // highlighted even if several share an Id. With no match, nothing is highlighted
                // but SelectedItem is still set.
                VmJalmeBex_TagAsignViewModel.Items
                    .Where(s => s.Id == item.Id)
                    .FirstOrDefault(c =>
                {
                    c.ChosenColor = "Wheat";
                    c.IsDisplayExtra = true;

                    return true;
                });
            }
            else
            {
                VmJalmeBex_TagAsignViewModel.SelectedItem = null;

                VmJalmeBex_TagAsignViewModel.Items.All(c =>
                {
                    c.ChosenColor = "White";
                    c.IsDisplayExtra = false;

                    return true;
                });
            }
        }

        /// <summary>
        /// Same logic as the handler above, applied to TagLendItems. Rows in Items keep their
        /// current highlight even though SelectedItem is shared between the two lists.
        /// </summary>
        private void GesturesContentView2_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            if (e.GestureType != GestureType.LongPress) return;


            if (VmJalmeBex_TagAsignViewModel.SelectedItem != item)
            {
                VmJalmeBex_TagAsignViewModel.TagLendItems.All(c =>
                {
                    c.IsDisplayExtra = false;
                    c.ChosenColor = "White";

                    return true;
                });

                VmJalmeBex_TagAsignViewModel.SelectedItem = item;

                VmJalmeBex_TagAsignViewModel.TagLendItems
                    .Where(s => s.Id == item.Id)
                    .FirstOrDefault(c =>
                {
                    c.ChosenColor = "Wheat";
                    c.IsDisplayExtra = true;

                    return true;
                });
            }
            else
            {
                VmJalmeBex_TagAsignViewModel.SelectedItem = null;

                VmJalmeBex_TagAsignViewModel.TagLendItems.All(c =>
                {
                    c.ChosenColor = "White";
                    c.IsDisplayExtra = false;

                    return true;
                });
            }
        }
    }
}
