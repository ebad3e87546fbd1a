/*
 * Shows one receive order's detail page, bound to a view model taken from DependencyService, while
 * the progress bar gets its own shipment view model built from the order currently selected.
 * Tapping a detail row toggles whether that row is chosen, updating its icon and color.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using XLabs.Forms.Controls;
using sApp.ViewModels;
using sApp.Favorite;
using Syncfusion.SfDataGrid.XForms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReceiveOrDetailView : ContentPage
    {
        public JalmeBex_Client_ReceiveOrderViewModel VmJalmeBex_Client_ReceiveOrderViewModel { get; set; }

        public JalmeBex_Client_ReceiveOrDetailView()
        {
            // Khởi tạo ViewModel để gán các value cho page sẽ hiển thị
            VmJalmeBex_Client_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_Client_ReceiveOrderViewModel>();
            // Hiding the navigation bar before InitializeComponent keeps the page's own header in
            // control.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_Client_ReceiveOrderViewModel;
            // Built from whatever SelectedItem the view model already holds, so the caller must
            // set the selection before creating this page.
            receiveProgressBar.BindingContext = new JalmeBex_ReceiveShipmentViewModel(VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem);
        }

        public JalmeBex_Client_ReceiveOrDetailView(JalmeBex_T_ReceiveOrder order)
        {
            // Khởi tạo ViewModel để gán các value cho page sẽ hiển thị
            VmJalmeBex_Client_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_Client_ReceiveOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // The selection is set before the BindingContext is assigned, so the bindings read the
            // new order.
            VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem = order;
            BindingContext = VmJalmeBex_Client_ReceiveOrderViewModel;
            receiveProgressBar.BindingContext = new JalmeBex_ReceiveShipmentViewModel(order);
        }

        public JalmeBex_Client_ReceiveOrDetailView(string command_)
        {
            // Khởi tạo ViewModel để gán các value cho page sẽ hiển thị
            VmJalmeBex_Client_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_Client_ReceiveOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_Client_ReceiveOrderViewModel;
            receiveProgressBar.BindingContext = new JalmeBex_ReceiveShipmentViewModel(VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem);
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast throws if the tapped view's BindingContext is not an
            // JalmeBex_T_ReceiveOrderDetailEx.
            var item = (JalmeBex_T_ReceiveOrderDetailEx)((GesturesContentView)sender).BindingContext;
            // Only single taps are handled; any other gesture does nothing.
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    // The toggle runs inside the Where predicate, so it takes effect only when
                    // FirstOrDefault enumerates. Because the predicate returns true, enumeration
                    // stops at the first row with a matching Id, so only that row is toggled.
                    // SelectedDetailItem becomes that row, or null if no Id matches.
                    VmJalmeBex_Client_ReceiveOrderViewModel.SelectedDetailItem = VmJalmeBex_Client_ReceiveOrderViewModel.DetailItems.Where(x => x.Id == item.Id).Where(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            // A row with quantity 0 gets 1 when it is chosen; unchoosing it leaves
                            // the quantity as it is.
                            if (c.Quantity == 0)
                            {
                                c.Quantity = 1;
                            }
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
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
