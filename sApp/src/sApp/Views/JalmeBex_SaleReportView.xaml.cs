/*
 * Shows return-order detail rows in a Syncfusion data grid whose row heights follow their content,
 * and lets a long-press toggle a row's extra state. Both constructors bind the page to the view
 * model fetched as a global instance from DependencyService, so that model is shared with anything
 * else that fetches it. A long-press finds the row's item in DetailItems by Id, flips its extra
 * flag and checkbox look, and stores that item as SelectedDetailItem.
 */
using Newtonsoft.Json;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System.Linq;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_SaleReportView : ContentPage
    {
        public ViewModels.JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_SaleReportView()
        {
            this.VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Subscribed after InitializeComponent because dataGrid exists only once the XAML has
            // loaded.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }
        public JalmeBex_SaleReportView(string command_)
        {

            this.VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }
        void DataGrid_QueryRowHeight(object sender, Syncfusion.SfDataGrid.XForms.QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height; every other row is measured from its content.
            if (e.RowIndex != 0)
            {
                e.Height = Syncfusion.SfDataGrid.XForms.SfDataGridHelpers.GetRowHeight(this.dataGrid, e.RowIndex);
                // Without Handled the grid ignores the measured height.
                e.Handled = true;
            }
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The gesture view's binding context is the row's item; the cast throws if it is
            // another type.
            var item = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
            GestureType gestureType = e.GestureType;
            switch (gestureType)
            {
                case GestureType.LongPress:
                    // The toggle runs lazily inside the predicate, and FirstOrDefault stops at the
                    // first Id match, so only one item flips even if several share that Id.
                    VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems
                        .Where(x => x.Id == item.Id)
                        .Where(c =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra; //Lưu ý: Đã đảo ngược để mỗi lần gặp sự kiện thì thay đổi trạng thái kiện Extra (chọn /không chọn)
                            if (c.IsDisplayExtra == true)
                            {
                                // Checking an item whose Quantity is 0 raises it to 1; unchecking
                                // leaves Quantity as it is.
                                if (c.Quantity == 0) c.Quantity = 1;
                                c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        })
                        .FirstOrDefault();
                    break;
            }
        }
    }
}
