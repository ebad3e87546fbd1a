/*
 * Handles a product list page: it binds to a product view model obtained from DependencyService
 * and reacts to gestures on each product cell. Long press and single tap both reset every item to
 * unhighlighted (IsDisplayExtra false, ChosenColor White), then mark the touched product as
 * SelectedItem and highlight its entry in Items. A single tap on the product that is already
 * selected instead clears the selection and all highlighting, so taps toggle. The view model's
 * Items and SelectedItem are the only state these handlers change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using System.Linq;
using FFImageLoading.Forms;

namespace sApp.Views
{
    /// <summary>
    /// sShop_All_ProductView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_ProductView : ContentPage
    {
        /// <summary>
        /// sShop_Product_View
        /// </summary>
        public sShop_All_ProductViewModel VmsShop_ProductViewModel { set; get; }
        /// <summary>
        /// sShop_Product_View
        /// </summary>
        public sShop_ProductView()
        {
            this.VmsShop_ProductViewModel = DependencyService.Get<sShop_All_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            // The view model is assigned as BindingContext after InitializeComponent, so the XAML
            // bindings resolve against it.
            this.BindingContext = VmsShop_ProductViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cell's BindingContext is the product it shows; the cast throws if it holds
            // anything else.
            sShop_T_Product dt = (sShop_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        // All is used only to visit each item: the lambda always returns true, so
                        // enumeration never stops early.
                        VmsShop_ProductViewModel.Items.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            return true;
                        });
                        VmsShop_ProductViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmsShop_ProductViewModel.SelectedItem = dt;
                        // The highlight is applied to the item in Items whose Id matches, found by
                        // Id rather than by reference; such an item must exist.
                        this.VmsShop_ProductViewModel.Items.Where(s => (s.Id == dt.Id)).FirstOrDefault().IsDisplayExtra = true;
                        this.VmsShop_ProductViewModel.Items.Where(x => (x.Id == dt.Id)).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        // Reference comparison: a tap on a different product selects it, while a
                        // tap on the current selection falls through to deselect.
                        if (this.VmsShop_ProductViewModel.SelectedItem != dt)
                        {
                            VmsShop_ProductViewModel.Items.All(c =>
                            {
                                c.IsDisplayExtra = false;
                                return true;
                            });
                            VmsShop_ProductViewModel.Items.All(c =>
                            {
                                c.ChosenColor = "White";
                                return true;
                            });
                            this.VmsShop_ProductViewModel.SelectedItem = dt;
                            this.VmsShop_ProductViewModel.Items.Where(s => (s.Id == dt.Id)).FirstOrDefault().IsDisplayExtra = true;
                            this.VmsShop_ProductViewModel.Items.Where(x => (x.Id == dt.Id)).FirstOrDefault().ChosenColor = "LightSalmon";
                        }
                        else
                        {
                            // Deselecting leaves no item highlighted, so the next tap on any
                            // product selects it.
                            this.VmsShop_ProductViewModel.SelectedItem = null;
                            VmsShop_ProductViewModel.Items.All(c =>
                            {
                                c.IsDisplayExtra = false;
                                return true;
                            });
                            VmsShop_ProductViewModel.Items.All(c =>
                            {
                                c.ChosenColor = "White";
                                return true;
                            });
                        }
                    }
                    break;
            }
        }

    }
}
