/*
 * Shows a page whose data grid is bound to a view model resolved through DependencyService. Each
 * constructor hides the navigation bar, builds the XAML, hooks row sizing and then sets the
 * binding context. Row heights other than row 0 are measured by SfDataGridHelpers.
 */
using Syncfusion.SfDataGrid.XForms;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_RptProductPartReplaceView : ContentPage
    {
        public JalmeBex_RptProductPartReplaceViewModel VmJalmeBex_RptProductPartReplaceViewModel { get; set; }

        public JalmeBex_RptProductPartReplaceView()
        {
            VmJalmeBex_RptProductPartReplaceViewModel = DependencyService.Get<JalmeBex_RptProductPartReplaceViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // This must follow InitializeComponent, because dataGrid is only assigned when the
            // XAML is loaded.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            this.BindingContext = VmJalmeBex_RptProductPartReplaceViewModel;
        }

        public JalmeBex_RptProductPartReplaceView(string command_)
        {
            VmJalmeBex_RptProductPartReplaceViewModel = DependencyService.Get<JalmeBex_RptProductPartReplaceViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            this.BindingContext = VmJalmeBex_RptProductPartReplaceViewModel;
        }

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 is left unhandled, so it keeps the grid's default height.
            if (e.RowIndex != 0)
            {
                e.Height = SfDataGridHelpers.GetRowHeight(dataGrid, e.RowIndex);
                // Without Handled set to true, the grid ignores the height supplied here.
                e.Handled = true;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
        }
    }
}
