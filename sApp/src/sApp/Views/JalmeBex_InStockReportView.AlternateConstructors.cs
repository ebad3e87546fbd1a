/*
 * Sets up a page that shows an in-stock report in a data grid. The page gets its view model from
 * the DependencyService and binds it as its context. Row heights are sized per row, and a gesture
 * handler reads the tapped item from its binding context.
 */
using Rg.Plugins.Popup.Extensions;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using XLabs.Platform.Device;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_InStockReportView : ContentPage
    {

        public JalmeBex_InStockViewModel VmJalmeBex_InStockViewModel { get; set; }

        public JalmeBex_InStockReportView()
        {
            // The view model is fetched before InitializeComponent and bound only afterwards, so
            // the XAML bindings resolve against it once it is set.
            VmJalmeBex_InStockViewModel = DependencyService.Get<JalmeBex_InStockViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_InStockViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }
        /// <summary>
        /// Does the same setup as the parameterless constructor, step for step.
        /// </summary>
        public JalmeBex_InStockReportView(string command_)
        {
            VmJalmeBex_InStockViewModel = DependencyService.Get<JalmeBex_InStockViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_InStockViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }
        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height. Every other row gets the height GetRowHeight
            // computes for it, and setting Handled to true makes the grid use that value.
            if (e.RowIndex != 0)
            {
                e.Height = dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var gesturecontroller = (GesturesContentView)sender;
            // Throws InvalidCastException if the sender's binding context is not a
            // JalmeBex_T_ReturnOrderDetailEx.
            var context = (JalmeBex_T_ReturnOrderDetailEx)gesturecontroller.BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    break;

                case GestureType.LongPress:
                    break;
                case GestureType.DoubleTap:
                    break;

            }

        }


    }
}
