/*
 * Shows a page bound to a maintain-phase view model and lets the user highlight one item in its
 * list by gesture. Each constructor resolves the view model through DependencyService, hides the
 * navigation bar, builds the XAML, and then binds the page to the view model. Two of the
 * constructors also set a selected product or product-part-on-kind first. The gesture handler
 * changes the shared Items, SelectedItem, IsDisplayExtra and ChosenColor state in the view model.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainPhaseView : ContentPage
    {
        public JalmeBex_MaintainPhaseViewModel VmJalmeBex_MaintainPhaseViewModel { set; get; }
        public JalmeBex_MaintainPhaseView()
        {
            // With the default fetch target, DependencyService.Get returns one global instance, so
            // Items and selections persist across every page resolving this type.
            VmJalmeBex_MaintainPhaseViewModel = DependencyService.Get<JalmeBex_MaintainPhaseViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_MaintainPhaseViewModel;
        }

        public JalmeBex_MaintainPhaseView(JalmeBex_T_Product _product)
        {
            VmJalmeBex_MaintainPhaseViewModel = DependencyService.Get<JalmeBex_MaintainPhaseViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set before BindingContext so bindings read the chosen product as soon as they
            // attach.
            VmJalmeBex_MaintainPhaseViewModel.SelectedProduct = _product;
            this.BindingContext = VmJalmeBex_MaintainPhaseViewModel;
        }

        public JalmeBex_MaintainPhaseView(JalmeBex_T_ProductPartOnKind _productpartonkind)
        {
            VmJalmeBex_MaintainPhaseViewModel = DependencyService.Get<JalmeBex_MaintainPhaseViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_MaintainPhaseViewModel.SelectedProductPartOnKind = _productpartonkind;
            this.BindingContext = VmJalmeBex_MaintainPhaseViewModel;
        }

        /// <summary>
        /// The sender's BindingContext must be an JalmeBex_T_MaintainPhase, or the cast throws.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_MaintainPhase)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            // Gestures other than DoubleTap and LongPress leave all state unchanged.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    // All with a lambda returning true only serves to visit every element,
                    // clearing any previous highlight.
                    VmJalmeBex_MaintainPhaseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_MaintainPhaseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_MaintainPhaseViewModel.SelectedItem = item;
                    // Looks the item up by Id in Items; if no element has that Id, FirstOrDefault
                    // yields null and this assignment throws.
                    VmJalmeBex_MaintainPhaseViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_MaintainPhaseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;

                case XLabs.Forms.Controls.GestureType.LongPress:
                    // Long press toggles: long-pressing item A once expands it in Wheat, and
                    // long-pressing A again clears SelectedItem and collapses everything.
                    if (VmJalmeBex_MaintainPhaseViewModel.SelectedItem == item)
                    { // 同一質，第二次以上點同ㄧ項目，成為收起畫面
                        VmJalmeBex_MaintainPhaseViewModel.SelectedItem = null;
                        VmJalmeBex_MaintainPhaseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_MaintainPhaseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    else
                    { 
                        VmJalmeBex_MaintainPhaseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_MaintainPhaseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_MaintainPhaseViewModel.SelectedItem = item;
                        VmJalmeBex_MaintainPhaseViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_MaintainPhaseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    break;

            }
        }
    }
}
