/*
 * Xamarin.Forms page showing one return order's details, bound to the
 * sStore_Client_ReturnOrderViewModel returned by DependencyService, which by default is a single
 * shared instance. Each constructor fetches that view model, hides the navigation bar, builds the
 * XAML and binds the page to it. The order constructor also selects the order and gives the
 * progress bar its own shipment view model. A long press on a detail row toggles that row's
 * selection state.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_ReturnOrDetailView : ContentPage
    {
        public sStore_Client_ReturnOrderViewModel VmsStore_Client_ReturnOrderViewModel { set; get; }
        public sStore_Client_ReturnOrDetailView()
        {
            VmsStore_Client_ReturnOrderViewModel = DependencyService.Get<sStore_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmsStore_Client_ReturnOrderViewModel;
        }

        public sStore_Client_ReturnOrDetailView(sStore_T_ReturnOrder order)
        {
            VmsStore_Client_ReturnOrderViewModel = DependencyService.Get<sStore_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // The order is set before BindingContext is assigned, so the bindings read it as soon
            // as they attach.
            VmsStore_Client_ReturnOrderViewModel.SelectedItem = order;
            VmsStore_Client_ReturnOrderViewModel.IsEditLoaded = false;
            BindingContext = VmsStore_Client_ReturnOrderViewModel;

            // Assigning the progress bar its own context replaces the page context it would
            // otherwise inherit.
            returnProgressBar.BindingContext = new ReturnShipmentViewModel(order);
        }

        public sStore_Client_ReturnOrDetailView(string command_)
        {
            VmsStore_Client_ReturnOrderViewModel = DependencyService.Get<sStore_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();



            BindingContext = VmsStore_Client_ReturnOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender must be a GesturesContentView bound to a sStore_T_ReturnOrderDetailEx, or
            // the cast throws InvalidCastException.
            var item = (sStore_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // The Where lambda always returns true and toggles each row it visits, but
                    // FirstOrDefault stops at the first row with a matching Id. That row becomes
                    // SelectedDetailItem, or null if no row matches.
                    VmsStore_Client_ReturnOrderViewModel.SelectedDetailItem = VmsStore_Client_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id).Where(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            // For example, selecting a row with quantity 0 sets it to 1, while
                            // deselecting leaves the quantity unchanged.
                            if (c.Quantity == 0)
                            {
                                c.Quantity = 1;
                            }

                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Azure";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    }).FirstOrDefault();

                    break;
            }
        }
    }
}
