/*
 * Product-picking page that binds to a view model taken from the Xamarin.Forms DependencyService
 * and reacts to gestures on each product cell. A double tap makes the tapped product the only one
 * shown with extras. A long press toggles the product in or out of the ticked set. Both paths
 * update the item flags, SelectedItem and the formatted cart total on that shared view model.
 */
using sApp.Models;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Favorite;
using System.Linq;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ProductChooseView : ContentPage
	{
        /// <summary>
        /// Taken from DependencyService in each constructor and also set as BindingContext, so the
        /// XAML bindings and the gesture handler work on the same object.
        /// </summary>
        public JalmeBex_Client_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        public JalmeBex_Client_ProductChooseView()
        {

            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_Client_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_ProductViewModel;
        }
        public JalmeBex_Client_ProductChooseView(string _callFrom)
        {
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_Client_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Set after InitializeComponent but before BindingContext is assigned, on the view
            // model instance that DependencyService returned.
            VmJalmeBex_ProductViewModel.CallFrom = _callFrom;

            BindingContext = VmJalmeBex_ProductViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender's BindingContext is the cell's item; a cell bound to any other type
            // throws InvalidCastException here.
            var item = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.DoubleTap:
                    // All serves as a loop here: the lambda always returns true, so every item is
                    // visited. Items shown with extras, other than the tapped one, lose their
                    // quantity and tick, and then every item is hidden.
                    VmJalmeBex_ProductViewModel.Items.All(c => { if (c.IsDisplayExtra == true && c.Id != item.Id) { c.QuantityEx = "0"; c.ChosenCaption = IconFont.CheckboxBlankOutline; } c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProductViewModel.SelectedItem = item;
                    // Only the first item with the tapped Id is shown again and coloured, so it
                    // keeps its earlier QuantityEx and caption.
                    VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    // Only that item is shown now, so the total is its Quantity alone; a Quantity
                    // of 3 gives the formatted value of "3".
                    VmJalmeBex_ProductViewModel.AddCartQuantity = UString.ConvertToVNNumber((VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true)).Sum(x => x.Quantity).ToString(),0);
                    break;
                case GestureType.LongPress:
                    // The predicate toggles the first matching item and returns true, so that item
                    // becomes SelectedItem; with no match nothing toggles and SelectedItem becomes
                    // null.
                    VmJalmeBex_ProductViewModel.SelectedItem = VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            if (c.QuantityEx == "0")
                            {
                                // A newly ticked item with zero extra quantity starts at one,
                                // written with a comma as the decimal separator.
                                c.QuantityEx = "1,00";
                            }
                            // The cart total is summed after the toggle, so the newly ticked
                            // item is counted with whatever quantity it holds.
                            VmJalmeBex_ProductViewModel.AddCartQuantity = UString.ConvertToVNNumber((VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true)).Sum(x => x.Quantity).ToString(),0);
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.QuantityEx = "0";
                            // Summed after the untick, so this item no longer counts toward the
                            // total.
                            VmJalmeBex_ProductViewModel.AddCartQuantity = UString.ConvertToVNNumber((VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true)).Sum(x => x.Quantity).ToString(),0);
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
            }
        }
    }
}
