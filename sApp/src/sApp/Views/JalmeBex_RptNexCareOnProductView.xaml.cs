/*
 * Shows a full-screen Xamarin.Forms page, with the navigation bar hidden, bound to a view model
 * taken from DependencyService, whose Syncfusion data grid fits each row's height to its content.
 * Both constructors do the same setup, and the gesture handler reads the tapped row's item from
 * the view's BindingContext.
 */
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
namespace sApp.Views
{
    public partial class JalmeBex_RptNexCareOnProductView : ContentPage
    {
        public ViewModels.JalmeBex_RptNextCareOnProductViewModel VmJalmeBex_RptNextCareOnProductViewModel { get; set; }
        public JalmeBex_RptNexCareOnProductView()
        {
            // DependencyService.Get returns a shared global instance by default, so every page
            // built here binds to the same view model.
            VmJalmeBex_RptNextCareOnProductViewModel = DependencyService.Get<JalmeBex_RptNextCareOnProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            // InitializeComponent creates the XAML-named dataGrid, so it must run before the event
            // subscription below.
            InitializeComponent();

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            BindingContext = VmJalmeBex_RptNextCareOnProductViewModel;
        }
        public JalmeBex_RptNexCareOnProductView(string command_)
        {
            VmJalmeBex_RptNextCareOnProductViewModel = DependencyService.Get<JalmeBex_RptNextCareOnProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            BindingContext = VmJalmeBex_RptNextCareOnProductViewModel;
        }
        private void DataGrid_QueryRowHeight(object sender, Syncfusion.SfDataGrid.XForms.QueryRowHeightEventArgs e)
        {
            // Row 0 is skipped and keeps the grid's default height.
            if (e.RowIndex != 0)
            {
                // GetRowHeight measures the row's content, and setting Handled makes the grid use
                // that measured height.
                e.Height = dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }
        #region Temp: Active and Event Tap(Double1,2,3) && Longpress
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast throws InvalidCastException unless the sender is a GesturesContentView
            // bound to a JalmeBex_T_ReturnOrderDetailEx.
            JalmeBex_T_ReturnOrderDetailEx item = (JalmeBex_T_ReturnOrderDetailEx)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    break;
                //👉Sự kiện DoubleTap
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    break;
                //👉Sự kiện Long press
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;
            }


        }
        #endregion
    }
}
