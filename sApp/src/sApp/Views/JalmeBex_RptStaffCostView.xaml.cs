/*
 * Xamarin.Forms page that shows a staff cost report in a Syncfusion data grid, with the navigation
 * bar hidden and a view model from DependencyService as its binding context. Both constructors do
 * the same setup, and grid rows get heights fitted to their content.
 */
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_RptStaffCostView : ContentPage
    {
        public JalmeBex_RptStaffCostViewModel VmJalmeBex_RptStaffCostViewModel { get; set; }
        public JalmeBex_RptStaffCostView()
        {
            VmJalmeBex_RptStaffCostViewModel = DependencyService.Get<JalmeBex_RptStaffCostViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The grid field is assigned by InitializeComponent, so subscribing before that call
            // would throw a NullReferenceException.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            this.BindingContext = VmJalmeBex_RptStaffCostViewModel;
        }
        public JalmeBex_RptStaffCostView(string command_)
        {
            VmJalmeBex_RptStaffCostViewModel = DependencyService.Get<JalmeBex_RptStaffCostViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            this.BindingContext = VmJalmeBex_RptStaffCostViewModel;
        }
        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height; every other row is measured with
            // GetRowHeight, and Handled must be true for the grid to apply that height.
            if (e.RowIndex != 0)
            {
                e.Height = dataGrid.GetRowHeight(e.RowIndex);

                e.Handled = true;
            }
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast throws InvalidCastException if the tapped view's binding context is any
            // other type.
            var oOrderDetailEx = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:

                    break;
                case GestureType.DoubleTap:

                    break;
                case GestureType.LongPress:

                    break;
                default:
                    break;
            }
        }
    }
}
