/*
 * Shows a page bound to a tag-assign view model, and lets a long press select or deselect one tag
 * in either of two lists that the view model holds. The view model comes from DependencyService,
 * and the page is its binding context. Appearing and disappearing call its UpdateIn and UpdateOut
 * hooks as a pair. Both gesture handlers write the same SelectedItem, and each one recolours only
 * its own list.
 */
using sApp;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using System.Linq;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductStockInputView : ContentPage
    {
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }

        public JalmeBex_ProductStockInputView()
        {
            // With the default fetch target, DependencyService.Get returns one global instance, so
            // every page shares this view model and its state.
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }

        public JalmeBex_ProductStockInputView(string title)
        {
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            // The title is set before InitializeComponent and the BindingContext assignment, so
            // the bindings read it when they first attach.
            VmJalmeBex_TagAsignViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Runs on every appearance, not only on the first one, so UpdateIn and UpdateOut
            // alternate for as long as the page is pushed and popped.
            VmJalmeBex_TagAsignViewModel.UpdateIn();
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            VmJalmeBex_TagAsignViewModel.UpdateOut();
        }
        
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an JalmeBex_T_Tag; any other type throws
            // InvalidCastException.
            JalmeBex_T_Tag item = (JalmeBex_T_Tag)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            // Only LongPress is handled, and every other gesture type falls through with no
            // effect.
            switch (e.GestureType)
            {

                case GestureType.LongPress:

                    // A long press on the item that is already selected clears the selection, and
                    // a long press on any other item moves the selection to it.
                    if (VmJalmeBex_TagAsignViewModel.SelectedItem != item )
                    {
                        // All is used as a loop: the lambda always returns true, so it visits
                        // every item and resets its highlight before the new one is applied.
                        VmJalmeBex_TagAsignViewModel.Items.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_TagAsignViewModel.SelectedItem = item;

                        // FirstOrDefault stops at the first match, so only one item with this Id
                        // is highlighted. For example, with Ids 1, 2 and 3, a long press on 2
                        // leaves 1 and 3 White and turns 2 Wheat.
                        VmJalmeBex_TagAsignViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault(c =>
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
                    break;
            }
        }

        void GesturesContentView2_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            JalmeBex_T_Tag item = (JalmeBex_T_Tag)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {

                case GestureType.LongPress:

                    // SelectedItem is also written by the handler for Items, but this branch
                    // resets only TagLendItems, so highlights in Items stay as they were.
                    if (VmJalmeBex_TagAsignViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_TagAsignViewModel.TagLendItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_TagAsignViewModel.SelectedItem = item;

                        VmJalmeBex_TagAsignViewModel.TagLendItems.Where(s => s.Id == item.Id).FirstOrDefault(c =>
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
                    break;
            }
        }
    }
}
