/*
 * Shows a return order's detail lines in a Syncfusion grid on a page with no navigation bar, bound
 * to a view model taken from the DependencyService. Each constructor fetches that view model,
 * builds the XAML and then makes it the page's binding context. Grid rows other than row 0 get
 * their height from the grid itself. Tapping a line's gesture view toggles whether that line is
 * chosen and makes it the selected detail item.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    /// <summary>
    /// JalmeBex_ReturnOrderDetailView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderDetailView : ContentPage
    {
        /// <summary>
        /// This
        /// </summary>
        public JalmeBex_ReturnOrderDetailView()
        {
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        /// <summary>
        /// This
        /// </summary>
        public JalmeBex_ReturnOrderDetailView(JalmeBex_T_ReturnOrder _order)
        {
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;

            // Setting the progress bar's own BindingContext stops it from inheriting the page's
            // view model, so it binds to a ReturnShipmentViewModel built from the given order.
            returnProgressBar.BindingContext = new ReturnShipmentViewModel(_order);
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        public JalmeBex_ReturnOrderDetailView(string command_)
        {
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;

            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        /// <summary>
        /// VmJalmeBex_ReturnOrderViewModel
        /// </summary>
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        /// <summary>
        /// DataGrid_QueryRowHeight
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height; every other row takes the height GetRowHeight
            // computes, and Handled makes the grid use it.
            if (e.RowIndex != 0)
            {
                e.Height = this.dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// GesturesContentView_GestureRecognized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var gcView = (GesturesContentView)sender;
            // The gesture view's BindingContext is expected to be the detail line it shows; only
            // its Id is used to find the matching view model line.
            var item = (JalmeBex_T_ReturnOrderDetailEx)gcView.BindingContext;

            // Only a single tap goes on to toggle the line; double taps, long presses and any
            // other gesture return without changes.
            switch (e.GestureType)
            {
                case GestureType.Tap:
                    break;

                case GestureType.DoubleTap:
                    return;

                case GestureType.LongPress:
                    return;

                default:
                    return;
            }


            // FirstOrDefault's predicate toggles the first line with a matching Id and returns
            // true, so that line becomes SelectedDetailItem; with no match nothing toggles and
            // SelectedDetailItem becomes null.
            VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id)
              .FirstOrDefault(c =>
              {
                  c.IsDisplayExtra = !c.IsDisplayExtra;
                  if (c.IsDisplayExtra==true)
                  {
                      // Example: a line with Quantity 0 tapped once becomes chosen with Quantity 1
                      // and a Wheat tick; tapped again it turns White and unticked but keeps
                      // Quantity 1.
                      if (c.Quantity == 0)
                          c.Quantity = 1;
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


            return;
        }
    }
}
