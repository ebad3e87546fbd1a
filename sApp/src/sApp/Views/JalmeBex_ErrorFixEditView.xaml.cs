/*
 * Builds a full-screen page with no navigation bar, bound to a view model taken from
 * DependencyService, which by default returns one shared instance, so selections persist across
 * pages. Of the three constructors, only the one taking an item changes state: it sets the view
 * model's SelectedItem before binding. The two tap handlers give single-selection toggling over
 * the part and material lists: tapping a new item highlights only that one in "Wheat" and shows
 * its extra content, and tapping the selected item again clears the selection and resets every
 * item to "White".
 */
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixEditView : ContentPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_ErrorFixEditView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();

            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        /// <summary>
        /// The string argument is never read; this constructor behaves exactly like the
        /// parameterless one.
        /// </summary>
        public JalmeBex_ErrorFixEditView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();

            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        public JalmeBex_ErrorFixEditView(JalmeBex_T_ErrorFix _errorfixitem)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            // Set before BindingContext so bindings see the item at once; because the view model
            // is shared, later pages built without an item still show it.
            VmJalmeBex_ErrorFixViewModel.SelectedItem = _errorfixitem;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        private void ProductPartOnTag_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast assumes the sender is a GesturesContentView bound to a part item; any other
            // sender or context throws InvalidCastException.
            var item = (JalmeBex_T_ProductPartOnKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        if (VmJalmeBex_ErrorFixViewModel.SelectedProductPartOnKind != item)
                        {
                            // All is used only for its side effects; the lambda returns true, so
                            // every item is reset rather than stopping early.
                            VmJalmeBex_ErrorFixViewModel.ProductPartOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                            VmJalmeBex_ErrorFixViewModel.SelectedProductPartOnKind = item;
                            // FirstOrDefault with an always-true predicate stops at the first Id
                            // match, so only one item is highlighted even if Ids repeat.
                            VmJalmeBex_ErrorFixViewModel.ProductPartOnKindItems.Where(s => s.Id == item.Id)
                               .FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });
                        }
                        else
                        {
                            // A second tap on the selected item deselects it, so a single tap
                            // toggles.
                            VmJalmeBex_ErrorFixViewModel.SelectedProductPartOnKind = null;
                            VmJalmeBex_ErrorFixViewModel.ProductPartOnKindItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                        }
                        break;
                    }
                // Double tap and long press are ignored; break and return end the handler the same
                // way here.
                case XLabs.Forms.Controls.GestureType.DoubleTap: break;
                case XLabs.Forms.Controls.GestureType.LongPress: break;
                default: return;
            }
        }

        private void ProdutMaterialOnTag_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Mirrors the part handler for material items, with the same cast requirement on the
            // sender.
            var item = (JalmeBex_T_ProductMaterialOnKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        if (VmJalmeBex_ErrorFixViewModel.SelectedProductMaterialOnKind != item)
                        {
                            VmJalmeBex_ErrorFixViewModel.ProductMaterialOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                            VmJalmeBex_ErrorFixViewModel.SelectedProductMaterialOnKind = item;
                            VmJalmeBex_ErrorFixViewModel.ProductMaterialOnKindItems.Where(s => s.Id == item.Id)
                               .FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });
                        }
                        else
                        {
                            VmJalmeBex_ErrorFixViewModel.SelectedProductMaterialOnKind = null;
                            VmJalmeBex_ErrorFixViewModel.ProductMaterialOnKindItems.All(c => { c.ChosenColor = "White";  c.IsDisplayExtra = false;  return true; });
                        }
                        break;
                    }
                case XLabs.Forms.Controls.GestureType.DoubleTap: break;
                case XLabs.Forms.Controls.GestureType.LongPress: break;
                default: return;
            }
        }
    }
}
