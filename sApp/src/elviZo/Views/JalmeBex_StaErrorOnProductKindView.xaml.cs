/*
 * Shows a page bound to a view model fetched through DependencyService. Each constructor hides the
 * navigation bar, builds the XAML, then binds it. Handlers react to the data grid's row-height
 * queries and to gestures on XAML content views.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.Models;
using elviZo.ViewModels;
using Xamarin.Forms.Internals;
using Syncfusion.SfDataGrid.XForms;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StaErrorOnProductKindView : ContentPage
    {
        public JalmeBex_StaErrorOnProductKindViewModel VmJalmeBex_StaErrorOnCustomerViewModel { get; set; }
        public JalmeBex_StaErrorOnProductKindView()
        {
            // DependencyService.Get returns a shared global instance by default, so every page
            // built here binds to the same view model object and sees state left by earlier pages.
            VmJalmeBex_StaErrorOnCustomerViewModel = DependencyService.Get<JalmeBex_StaErrorOnProductKindViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned once the XAML controls exist; they inherit it as their binding source.
            BindingContext = VmJalmeBex_StaErrorOnCustomerViewModel;
        }

        public JalmeBex_StaErrorOnProductKindView(string command_)
        {
            VmJalmeBex_StaErrorOnCustomerViewModel = DependencyService.Get<JalmeBex_StaErrorOnProductKindViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_StaErrorOnCustomerViewModel;
        }

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 is the header row and is left unhandled; every other row is marked handled, so
            // the grid takes that row's height from the event arguments.
            if (e.RowIndex != 0)
                e.Handled = true;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The direct cast throws InvalidCastException if the view's BindingContext is not an
            // JalmeBex_T_ReturnOrderDetailEx.
            var gesturesContentView_ = (JalmeBex_T_ReturnOrderDetailEx)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.Zoom:
                    break;
                case XLabs.Forms.Controls.GestureType.ZoomIn:
                    break;
                case XLabs.Forms.Controls.GestureType.ZoomOut:
                    break;
            }
        }

    }
}
