/*
 * Code-behind for a page that hides the navigation bar, takes its view model from
 * DependencyService and binds to it. It handles long-press and tap gestures on two lists, Items
 * and ProductPartOnKindItems, through two handlers with the same logic. Each handler keeps at most
 * one row per list selected: it clears IsDisplayExtra and ChosenColor on every row, then marks the
 * chosen row. The selection is stored in SelectedItem or SelectedProductPartOnKind on the shared
 * view model.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using sApp.Models;
using Xamarin.Essentials;
using sApp.ViewModels;

namespace sApp.Views
{
    public partial class JalmeBex_ProductPartView : ContentPage
    {
        /// <summary>
        /// Set in both constructors before InitializeComponent, and also used as the
        /// BindingContext, so XAML bindings and the gesture handlers work on the same object.
        /// </summary>
        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }


        /// <summary>
        /// DependencyService.Get returns the global instance by default, so every page built this
        /// way shares one view model and its selection state.
        /// </summary>
        public JalmeBex_ProductPartView()
        {
            this.VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = this.VmJalmeBex_ProductPartViewModel;
        }

        /// <summary>
        /// Same setup as the parameterless constructor, and it also stores the caller tag on the
        /// view model. Because the view model is shared, this value overwrites any CallFrom set by
        /// an earlier page.
        /// </summary>
        public JalmeBex_ProductPartView(string _callfrom)
        {
            this.VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;

            BindingContext = this.VmJalmeBex_ProductPartViewModel;
        }


        /// <summary>
        /// Keeps one row of Items highlighted, with its extra content shown. A long press always
        /// selects the row; a single tap toggles it.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Throws InvalidCastException unless the sender is a GesturesContentView whose
            // BindingContext is an JalmeBex_T_ProductPart.
            var item = (JalmeBex_T_ProductPart)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All is used only to visit every row. The delegate returns true so that All
                    // never stops early. The reset has to come before the row is marked below, or
                    // it would clear the new highlight.
                    this.VmJalmeBex_ProductPartViewModel.Items.All(delegate (JalmeBex_T_ProductPart c)
                    { c.IsDisplayExtra = false; return true; });
                    // Set the background color of all other items back to white
                    this.VmJalmeBex_ProductPartViewModel.Items.All(delegate (JalmeBex_T_ProductPart c)
                    { c.ChosenColor = "White"; return true; });

                    this.VmJalmeBex_ProductPartViewModel.SelectedItem = item;
                    // Looks the row up again by Id in Items. This needs the tapped row's Id to be
                    // present, since FirstOrDefault returns null when nothing matches. If several
                    // rows share the Id, only the first one is marked.
                    this.VmJalmeBex_ProductPartViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    // Set background color of only the selected item
                    this.VmJalmeBex_ProductPartViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;

                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // Example with rows A, B and C while A is selected. Tapping B resets all three
                    // to White, selects B and turns it Wheat. Tapping B again takes the else
                    // branch and leaves nothing selected.
                    if (this.VmJalmeBex_ProductPartViewModel.SelectedItem != item)
                    {
                        this.VmJalmeBex_ProductPartViewModel.Items.All(delegate (JalmeBex_T_ProductPart c)
                        { c.IsDisplayExtra = false; return true; });
                        this.VmJalmeBex_ProductPartViewModel.Items.All(delegate (JalmeBex_T_ProductPart c)
                        { c.ChosenColor = "White"; return true; });

                        this.VmJalmeBex_ProductPartViewModel.SelectedItem = item;
                        this.VmJalmeBex_ProductPartViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        // Set background color of only the selected item
                        this.VmJalmeBex_ProductPartViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    }
                    else
                    {
                        // Clearing the selection before the reset means a second tap on the
                        // selected row leaves every row White with no extra content.
                        this.VmJalmeBex_ProductPartViewModel.SelectedItem = null;
                        this.VmJalmeBex_ProductPartViewModel.Items.All(delegate (JalmeBex_T_ProductPart c)
                        { c.IsDisplayExtra = false; return true; });
                        this.VmJalmeBex_ProductPartViewModel.Items.All(delegate (JalmeBex_T_ProductPart c)
                        { c.ChosenColor = "White"; return true; });
                    }

                    break;
            }
        }

        /// <summary>
        /// Handles the second list, ProductPartOnKindItems, the same way, with
        /// SelectedProductPartOnKind as its selection. Its selection is separate from the Items
        /// selection, so each list can keep its own highlighted row.
        /// </summary>
        private void GesturesContentView2_GestureRecognized(object sender, GestureResult e)
        {
            // Throws InvalidCastException unless the BindingContext is an
            // JalmeBex_T_ProductPartOnKind.
            var item = (JalmeBex_T_ProductPartOnKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // Visits every row, as in the first handler, because the delegate always
                    // returns true.
                    this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.All(delegate (JalmeBex_T_ProductPartOnKind c)
                    { c.IsDisplayExtra = false; return true; });
                    // Set the background color of all other items back to white
                    this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.All(delegate (JalmeBex_T_ProductPartOnKind c)
                    { c.ChosenColor = "White"; return true; });

                    this.VmJalmeBex_ProductPartViewModel.SelectedProductPartOnKind = item;
                    // Here too the tapped row's Id must exist in ProductPartOnKindItems; only the
                    // first row with that Id gets IsDisplayExtra and the Wheat color.
                    this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    // Set background color of only the selected item
                    this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;

                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // A tap on a different row moves the selection to it. A tap on the selected
                    // row goes to the else branch and clears it.
                    if (this.VmJalmeBex_ProductPartViewModel.SelectedProductPartOnKind != item)
                    {
                        this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.All(delegate (JalmeBex_T_ProductPartOnKind c)
                        { c.IsDisplayExtra = false; return true; });
                        this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.All(delegate (JalmeBex_T_ProductPartOnKind c)
                        { c.ChosenColor = "White"; return true; });

                        this.VmJalmeBex_ProductPartViewModel.SelectedProductPartOnKind = item;
                        this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        // Set background color of only the selected item
                        this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    }
                    else
                    {
                        // After this branch no row in this list is selected or highlighted, while
                        // the Items list keeps its state.
                        this.VmJalmeBex_ProductPartViewModel.SelectedProductPartOnKind = null;
                        this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.All(delegate (JalmeBex_T_ProductPartOnKind c)
                        { c.IsDisplayExtra = false; return true; });
                        this.VmJalmeBex_ProductPartViewModel.ProductPartOnKindItems.All(delegate (JalmeBex_T_ProductPartOnKind c)
                        { c.ChosenColor = "White"; return true; });
                    }

                    break;
            }
        }
    }
}
