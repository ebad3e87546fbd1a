/*
 * Return-order detail page that gets a shared view model from DependencyService, hides the
 * navigation bar, builds its XAML and binds to that view model. Each constructor also hooks the
 * grid's row-height query so data rows use heights the grid measures. The order constructor also
 * makes that order the selected one and gives the progress bar its own shipment view model.
 * Tapping a detail row toggles its extra display and checkbox look, and records it as the selected
 * detail item.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ReturnOrderDetailView : ContentPage
    {
        // GLOBAL VARIABLES

        public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_Client_ReturnOrderViewModel { get; set; }

        // INITILAIZATION

        public JalmeBex_Client_ReturnOrderDetailView()
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        public JalmeBex_Client_ReturnOrderDetailView(JalmeBex_T_ReturnOrder order)
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // DependencyService.Get returns one shared instance by default, so setting the
            // selected order here also changes what any other page bound to this view model sees.
            VmJalmeBex_Client_ReturnOrderViewModel.SelectedItem = order;
            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;
            // Overrides the page-level context for the progress bar only.
            returnProgressBar.BindingContext = new JalmeBex_ReturnShipmentViewModel(order);
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        public JalmeBex_Client_ReturnOrderDetailView(string command_)
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        // EVENT HANDLER

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height; other rows are measured and Handled tells the
            // grid to use that value.
            if (e.RowIndex != 0)
            {
                e.Height = dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }

        // GESTURES

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Throws InvalidCastException if the tapped view is bound to anything other than a
            // detail item.
            JalmeBex_T_ReturnOrderDetailEx item = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    {
                        // The FirstOrDefault predicate toggles the first item with a matching Id
                        // and returns true so the search stops. With no match, nothing toggles and
                        // SelectedDetailItem becomes null.
                        VmJalmeBex_Client_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_Client_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id)
                            .FirstOrDefault(c =>
                            {
                                c.IsDisplayExtra = !c.IsDisplayExtra;
                                if (c.IsDisplayExtra == true)
                                {
                                    // A tapped item with Quantity 0 is shown as checked and Wheat
                                    // with Quantity 1; tapping it again unchecks it but leaves
                                    // Quantity at 1.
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
                            });

                        break;
                    }
                // Other gesture types do nothing.
                default:
                    {
                        break;
                    }
            }
        }
    }
}
