/*
 * Runs a purchase-order list page that takes its view model from DependencyService's global
 * instance, binds to it, and turns long presses and taps on each row into selection changes. Each
 * gesture compares the row's bound order with the view model's SelectedItem, then resets every
 * row's ChosenColor (and, on a tap, IsDisplayExtra) before marking the chosen row.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_PurchaseOrderListView : ContentPage
    {
        public sShop_Shop_PurchaseOrderListViewModel VmsShop_PurchaseOrderListViewModel { get; set; }
        public sShop_PurchaseOrderListView()
        {
            // GlobalInstance returns the shared registered instance, so selection state set here
            // is the same state seen wherever that instance is fetched.
            VmsShop_PurchaseOrderListViewModel = DependencyService.Get<sShop_Shop_PurchaseOrderListViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_PurchaseOrderListViewModel;
        }

        private async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender's BindingContext must be a purchase order; any other type makes this cast
            // throw.
            var item = (sShop_V_PurchaseOrder)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    if (VmsShop_PurchaseOrderListViewModel.SelectedItem != item)
                    {
                        VmsShop_PurchaseOrderListViewModel.SelectedItem = item;

                        // All is run only for its side effect; returning true keeps it visiting
                        // every item.
                        VmsShop_PurchaseOrderListViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true;
                        });

                        // The row is found by Id in Items and highlighted.
                        VmsShop_PurchaseOrderListViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    else
                    {
                        // Long-pressing the already selected row clears the selection, but a row
                        // showing its extra details is selected again; colours are left unchanged.
                        VmsShop_PurchaseOrderListViewModel.SelectedItem = null;

                        if (item.IsDisplayExtra == true)
                            VmsShop_PurchaseOrderListViewModel.SelectedItem = item;
                    }
                    break;
                case GestureType.SingleTap:

                    // Tapping a different row collapses and whitens every row, then selects,
                    // expands and highlights only the tapped one.
                    if (VmsShop_PurchaseOrderListViewModel.SelectedItem != item)
                    {
                        VmsShop_PurchaseOrderListViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });

                        VmsShop_PurchaseOrderListViewModel.Items.All(c => 
                        { 
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmsShop_PurchaseOrderListViewModel.SelectedItem = item;
                        VmsShop_PurchaseOrderListViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_PurchaseOrderListViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    else
                    {
                        // Tapping the selected row again deselects it and leaves every row
                        // collapsed and white.
                        VmsShop_PurchaseOrderListViewModel.SelectedItem = null;
                        VmsShop_PurchaseOrderListViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_PurchaseOrderListViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true;
                        });
                    }

                    break;
              
            }
        }
       
    }
}
