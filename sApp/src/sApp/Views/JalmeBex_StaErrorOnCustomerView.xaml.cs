/*
 * Code-behind for a Xamarin.Forms page that gets its view model from DependencyService, hides the
 * navigation bar, loads the compiled XAML and binds to that view model. It also handles the grid's
 * row-height query and a gesture event from views in the XAML.
 */
using sApp.Favorite;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StaErrorOnCustomerView : ContentPage
    {
        public JalmeBex_StaErrorOnCustomerViewModel VmJalmeBex_StaErrorOnCustomerViewModel { get; set; }
        public JalmeBex_StaErrorOnCustomerView()
        {
            // The view model is fetched before InitializeComponent, so it already exists when
            // BindingContext is assigned.
            VmJalmeBex_StaErrorOnCustomerViewModel = DependencyService.Get<JalmeBex_StaErrorOnCustomerViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_StaErrorOnCustomerViewModel;
        }
        /// <summary>
        /// Does the same setup as the parameterless constructor; command_ is never read.
        /// </summary>
        public JalmeBex_StaErrorOnCustomerView(string command_)
        {
            VmJalmeBex_StaErrorOnCustomerViewModel = DependencyService.Get<JalmeBex_StaErrorOnCustomerViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_StaErrorOnCustomerViewModel;

        }
        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 is left unhandled; every other row marks the query handled, so the height
            // carried in e is used.
            if (e.RowIndex != 0)
            {
                e.Handled = true;
            }
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The cast throws if the gesture view's BindingContext is not a
            // JalmeBex_T_ReturnOrderDetailEx.
            var currentLineItem = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    break;
                case GestureType.DoubleTap:
                    break;
                case GestureType.LongPress:
                    break;
            }
        }
    }
}
