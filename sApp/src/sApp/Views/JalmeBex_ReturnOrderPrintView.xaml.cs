/*
 * Shows a return order in a Syncfusion data grid whose binding context is a
 * JalmeBex_ReturnOrderViewModel fetched through DependencyService. Row heights come from the
 * grid's QueryRowHeight event. A long press on a detail line toggles that line's selection
 * styling. The print button asks CaptureView.OnDrawing for image bytes, saves them to the photo
 * library and hands them to the view model to print and save.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using Syncfusion.SfDataGrid.XForms;
using sApp.Models;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.ViewModels;
using System.IO;
using Xamarin.Essentials;
using XLabs.Forms.Behaviors;
namespace sApp.Views
{
    public partial class JalmeBex_ReturnOrderPrintView : ContentPage
    {
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_ReturnOrderPrintView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // GlobalInstance returns one shared instance, so detail items and selection set on
            // other pages using the same view model show up here.
            this.VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }
        public JalmeBex_ReturnOrderPrintView(string command_)
        {
            // Any exception during setup is caught and discarded, so the page is still constructed
            // even if setup stops partway.
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // For "Payment" no view model or binding context is set here, so
                // VmJalmeBex_ReturnOrderViewModel stays null until assigned elsewhere and the
                // long-press and print handlers would fail on it.
                if(command_ != "Payment")
                {
                    this.VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
                    this.BindingContext = VmJalmeBex_ReturnOrderViewModel;
                }
                dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            }
            catch (Exception e)
            {

            }
            
            
        }
        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row index 0 keeps the grid's default height. Every other row takes the height
            // GetRowHeight reports, and Handled makes the grid use it.
            if (e.RowIndex != 0)
            {
                e.Height = dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var container = (GesturesContentView)sender;
            var item = (JalmeBex_T_ReturnOrderDetailEx)container.BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // The FirstOrDefault predicate toggles the first item with the same Id and
                        // returns true, so that item is both changed and assigned to
                        // SelectedDetailItem. If no Id matches, nothing toggles and
                        // SelectedDetailItem becomes null.
                        this.VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = this.VmJalmeBex_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {

                        c.IsDisplayExtra = !c.IsDisplayExtra;

                        if (c.IsDisplayExtra == true)
                        {
                            // Selecting a line with quantity 0 sets it to 1, while 3 stays 3.
                            // Deselecting leaves the quantity as it is.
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
                    }
                    break;
                default:
                    break;
            }
        }
        void OnClicked_PrintAndSave(object sender, EventArgs e)
        {
            // If OnDrawing has no handler, the null-conditional call does nothing and no save or
            // print happens.
            CaptureView.OnDrawing?.Invoke((bytes) =>
            {
                var stream = new MemoryStream(bytes);

                // The save is not awaited, so PrintAndSaveOrder starts without waiting for it to
                // finish.
                DependencyService.Get<IPhotoLibrary>(DependencyFetchTarget.GlobalInstance).SavePhotoAsync(bytes, "Bradaria", "abc.png");
                VmJalmeBex_ReturnOrderViewModel.PrintAndSaveOrder(bytes);
            });
        }
    }
}
