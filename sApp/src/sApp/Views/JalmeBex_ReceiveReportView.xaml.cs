/*
 * A Xamarin.Forms page that shows receive-order detail rows in a Syncfusion data grid and uses a
 * view model taken from DependencyService as its binding context. Each constructor sets up the
 * page the same way and hooks the grid's QueryRowHeight event. A long press on a row toggles extra
 * display for the matching detail item, updates its checkbox icon and color, and stores it as the
 * selected detail.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System.Linq;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using System.Collections.Generic;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReceiveReportView : Xamarin.Forms.ContentPage
    {
        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveOrderViewModel { get; set; }

        public JalmeBex_ReceiveReportView()
        {
            VmJalmeBex_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            this.BindingContext = VmJalmeBex_ReceiveOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        public JalmeBex_ReceiveReportView(string command_)
        {
            VmJalmeBex_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            this.BindingContext = VmJalmeBex_ReceiveOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height. Every other row gets the grid's computed
            // height, and Handled = true makes the grid use it.
            if (e.RowIndex != 0)
            {
                e.Height = dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender must be a GesturesContentView bound to a detail item, or the casts throw.
            var item_ = (JalmeBex_T_ReceiveOrderDetailEx)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    // The predicate toggles the item and always returns true, so only the first
                    // item with the matching Id is changed and selected. With no match,
                    // SelectedDetailItem becomes null.
                    VmJalmeBex_ReceiveOrderViewModel.SelectedDetailItem = (from x in VmJalmeBex_ReceiveOrderViewModel.DetailItems where x.Id == item_.Id select x).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        // A null IsDisplayExtra stays null after negation and takes the unchecked
                        // branch.
                        if (c.IsDisplayExtra.GetValueOrDefault() == true)
                        {
                            // A shown item with quantity 0 starts at 1. Other quantities are kept.
                            if (c.Quantity == 0)
                            {
                                c.Quantity = 1;
                            }
                            c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
            }
        }
    }
}
