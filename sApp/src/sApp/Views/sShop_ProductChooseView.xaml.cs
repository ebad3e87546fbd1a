/*
 * Lets the user pick shop products through gestures on each product's view. Both constructors get
 * the product-choose view model from DependencyService, hide the navigation bar and bind the page
 * to it; the second also stores the order kind in Command. A long press highlights one product and
 * selects it, while a single tap toggles that product's checked state, caption and colour.
 */
using sApp.Models;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
#pragma warning disable XAOB0003 // For performance should use a XamlAttribute to generate code
    [XamlCompilation(XamlCompilationOptions.Compile)]
#pragma warning restore XAOB0003 // For performance should use a XamlAttribute to generate code
    public partial class sShop_ProductChooseView : ContentPage
    {
        public sApp.ViewModels.sShop_All_ProductChooseViewModel VmsShop_ProductChooseViewModel { get; set; }

        public sShop_ProductChooseView()
        {
            VmsShop_ProductChooseViewModel = DependencyService.Get<ViewModels.sShop_All_ProductChooseViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_ProductChooseViewModel;
        }
        public sShop_ProductChooseView(string _orderKind)
        {
            VmsShop_ProductChooseViewModel = DependencyService.Get<ViewModels.sShop_All_ProductChooseViewModel>();
            // Set before the binding context is assigned, so bindings read the order kind from the
            // start.
            VmsShop_ProductChooseViewModel.Command = _orderKind;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_ProductChooseViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Each gesture view is bound to one product, and this cast relies on that.
            sShop_T_Product item = (sShop_T_Product)(((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext);

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All is given a predicate that always returns true, so it visits every item;
                    // clearing extras and highlight here leaves only the pressed product marked.
                    VmsShop_ProductChooseViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmsShop_ProductChooseViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    VmsShop_ProductChooseViewModel.SelectedItem = item;

                    // The product is looked up by Id so the change lands on the instance held in
                    // Items.
                    VmsShop_ProductChooseViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmsShop_ProductChooseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The FirstOrDefault predicate toggles the matching item and returns true, so
                    // that item also becomes the selected one; checking an item with Quantity 0
                    // raises it to 1, and unchecking leaves Quantity unchanged.
                    VmsShop_ProductChooseViewModel.SelectedItem = VmsShop_ProductChooseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault(c => { c.IsDisplayExtra = !c.IsDisplayExtra; if (c.IsDisplayExtra == true) { if (c.Quantity == 0) { c.Quantity = 1; } c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline; c.ChosenColor = "LightSalmon"; } else { c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline; c.ChosenColor = "White"; } return true; });
                    break;
            }                
        }
    }
}
