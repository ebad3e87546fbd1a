/*
 * Shows one receive order's detail lines on a Xamarin.Forms page with the navigation bar hidden.
 * The page and other callers share the view model returned by DependencyService, so a SelectedItem
 * set here is visible through that instance. Each constructor binds the page to that view model
 * and binds the progress bar to a new ReceiveShipmentViewModel for the current order. A long press
 * on a detail row toggles whether that row is marked as chosen.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using sApp.Favorite;
using static sApp.Favorite.IconFont;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_ReceiveOrDetailView : ContentPage
    {
        public sStore_Client_ReceiveOrderViewModel VmsStore_Client_ReceiveOrderViewModel { get; set; }

        public sStore_Client_ReceiveOrDetailView()
        {
            VmsStore_Client_ReceiveOrderViewModel = DependencyService.Get<sStore_Client_ReceiveOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            // InitializeComponent must run first, because receiveProgressBar exists only after the
            // XAML is built.
            InitializeComponent();
            BindingContext = VmsStore_Client_ReceiveOrderViewModel;
            // Uses whatever order the shared view model already holds as SelectedItem.
            receiveProgressBar.BindingContext = new ReceiveShipmentViewModel(VmsStore_Client_ReceiveOrderViewModel.SelectedItem);
        }
        public sStore_Client_ReceiveOrDetailView(sStore_T_ReceiveOrder order)
        {
            VmsStore_Client_ReceiveOrderViewModel = DependencyService.Get<sStore_Client_ReceiveOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Replaces the shared SelectedItem and resets IsEditLoaded before binding, so the page
            // shows the passed order.
            VmsStore_Client_ReceiveOrderViewModel.SelectedItem = order;
            VmsStore_Client_ReceiveOrderViewModel.IsEditLoaded = false;
            BindingContext = VmsStore_Client_ReceiveOrderViewModel;
            receiveProgressBar.BindingContext = new ReceiveShipmentViewModel(order);
        }
        public sStore_Client_ReceiveOrDetailView(string command_)
        {
            VmsStore_Client_ReceiveOrderViewModel = DependencyService.Get<sStore_Client_ReceiveOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_Client_ReceiveOrderViewModel;
            receiveProgressBar.BindingContext = new ReceiveShipmentViewModel(VmsStore_Client_ReceiveOrderViewModel.SelectedItem);
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast throws if the sender or its BindingContext is of another type.
            var item = (sStore_T_ReceiveOrderDetailEx)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // The predicate changes the first row whose Id matches and returns true for
                    // it, so that row becomes SelectedDetailItem. With no match,
                    // SelectedDetailItem is null.
                    VmsStore_Client_ReceiveOrderViewModel.SelectedDetailItem = VmsStore_Client_ReceiveOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra; if (c.IsDisplayExtra == true)
                        {
                            // Choosing a row with Quantity 0 sets it to 1. Unchoosing it later
                            // leaves it at 1.
                            if (c.Quantity == 0) { c.Quantity = 1; }
                            c.ChosenCaption = CheckboxMarkedOutline;
                            c.ChosenColor = "Azure";
                        }
                        else { c.ChosenCaption = CheckboxBlankOutline; c.ChosenColor = "White"; }
                        return true;
                    });
                    break;
            }
        }
    }
}
