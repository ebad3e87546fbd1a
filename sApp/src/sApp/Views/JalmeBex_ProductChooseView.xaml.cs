/*
 * Handles gestures on the product picker, where each row's GesturesContentView carries a
 * JalmeBex_T_Product as its BindingContext. Both gestures edit the flags of items in the view
 * model's Items list and then set SelectedItem. A long press keeps only the pressed item expanded,
 * while a tap toggles just that item. AddCartQuantity is recomputed from the Quantity of the
 * expanded items. DependencyService.Get returns a shared instance by default, so the page works on
 * the same view model state as any other caller that fetches it.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductChooseView : ContentPage
	{
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        public JalmeBex_ProductChooseView ()
		{
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ProductViewModel;
        }

        public JalmeBex_ProductChooseView(string _callFrom)
        {
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // CallFrom is written to the shared view model after InitializeComponent and before it
            // becomes the BindingContext.
            VmJalmeBex_ProductViewModel.CallFrom = _callFrom;
            BindingContext = VmJalmeBex_ProductViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // All stops at the first false result, so the lambda returns true to make it
                    // visit every item. Other expanded items lose their QuantityEx and checkbox,
                    // and every item, the pressed one included, is collapsed.
                    VmJalmeBex_ProductViewModel.Items.All(c =>
                    {
                        if (c.IsDisplayExtra == true && c.Id != item.Id)
                        {
                            c.QuantityEx = "0";
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                        }
                        c.IsDisplayExtra = false;
                        return true;
                    });
                    VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProductViewModel.SelectedItem = item;
                    // The pressed item is expanded again after the reset, and its QuantityEx and
                    // caption are left as they were.
                    VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    // Only the pressed item is expanded here, so if its Quantity is 3 the sum is
                    // 3.
                    VmJalmeBex_ProductViewModel.AddCartQuantity = (VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity)).ToString().ConvertToVNNumber(0);
                    break;
                case GestureType.Tap:
                    // The predicate runs only until it first returns true, so just the first item
                    // whose Id matches is toggled and returned as SelectedItem.
                    VmJalmeBex_ProductViewModel.SelectedItem = VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            // An item expanded with a zero quantity starts at "1,00". The total is
                            // not recomputed when its quantity was already nonzero.
                            if (c.QuantityEx == "0")
                            {
                                c.QuantityEx = "1,00";
                                VmJalmeBex_ProductViewModel.AddCartQuantity = (VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity)).ToString().ConvertToVNNumber(0);
                            }
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.QuantityEx = "0";
                            VmJalmeBex_ProductViewModel.AddCartQuantity = (VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity)).ToString().ConvertToVNNumber(0);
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
