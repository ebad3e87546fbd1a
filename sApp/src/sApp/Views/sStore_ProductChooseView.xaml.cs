/*
 * Shows the product list of a view model taken from DependencyService and reacts to gestures on
 * each product row. A double tap clears the extra display and highlight on every item, then
 * highlights only the tapped one and makes it the selection. A long press toggles the tapped
 * item's checked state, quantity, caption and colour. The page hides the navigation bar, and the
 * second constructor also records the caller.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;

using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ProductChooseView : ContentPage
    {
        public sStore_ProductViewModel VmsStore_ProductViewModel { get; set; }
        public sStore_ProductChooseView()
        {
            // DependencyService.Get returns one global instance by default, so selection and
            // CallFrom outlive this page.
            VmsStore_ProductViewModel = DependencyService.Get<sStore_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_ProductViewModel;
        }
        public sStore_ProductChooseView(string _callFrom)
        {
            VmsStore_ProductViewModel = DependencyService.Get<sStore_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // CallFrom is stored on the shared view model before it becomes the binding context.
            VmsStore_ProductViewModel.CallFrom = _callFrom;

            BindingContext = VmsStore_ProductViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Each row's BindingContext is the product it shows, so the cast recovers the tapped
            // item.
            var item = (sStore_T_Product)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.DoubleTap:
                    //Clear display for all
                    VmsStore_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmsStore_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    //Selected Item
                    VmsStore_ProductViewModel.SelectedItem = item;
                    VmsStore_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmsStore_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    break;
                case GestureType.LongPress:
                    // The FirstOrDefault predicate mutates and returns true, so only the first
                    // item with a matching Id toggles and becomes SelectedItem.
                    VmsStore_ProductViewModel.SelectedItem = VmsStore_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                     {
                         c.IsDisplayExtra = !c.IsDisplayExtra;
                         if (c.IsDisplayExtra == true)
                         {
                             // Example: an item at "0" checks to "1,00", then unchecks back to
                             // "0"; a non-zero quantity is kept when checking.
                             if (c.QuantityEx == "0")
                                 c.QuantityEx = "1,00";
                             c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                             c.ChosenColor = "LightSalmon";
                         }
                         else
                         {
                             c.QuantityEx = "0";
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
