/*
 * Shows receive-order detail rows in a data grid, lets a long-press toggle whether a row is
 * chosen, and turns the captured view into image bytes that are saved as a photo and handed to the
 * view model for printing and saving. Both constructors take the view model from
 * DependencyService, bind the page to it, and hook row-height handling.
 */
using System;
using System.IO;
using System.Linq;
using elviZo.Models;
using elviZo.ViewModels;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_PurchaseOrderPrintView : ContentPage
    {
        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveOrderViewMode { get; set; }
        public JalmeBex_PurchaseOrderPrintView()
        {
            VmJalmeBex_ReceiveOrderViewMode = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReceiveOrderViewMode;
            // The handler needs dataGrid, which only exists after InitializeComponent has run.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }



        public JalmeBex_PurchaseOrderPrintView(string command_)
        {
            VmJalmeBex_ReceiveOrderViewMode = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReceiveOrderViewMode;
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height; every other row gets the height from
            // GetRowHeight, and Handled tells the grid to use it.
            if (e.RowIndex != 0)
            {
                e.Height = dataGrid.GetRowHeight(e.RowIndex);
                e.Handled = true;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The cast throws if the sender's BindingContext is not a detail item.
            var item = (JalmeBex_T_ReceiveOrderDetailEx)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // The FirstOrDefault predicate toggles the first row with a matching Id and
                    // returns true, so that row becomes SelectedDetailItem; with no match nothing
                    // changes and the selection becomes null.
                    this.VmJalmeBex_ReceiveOrderViewMode.SelectedDetailItem = this.VmJalmeBex_ReceiveOrderViewMode.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c => {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        // A row with Quantity 0 that is switched on gets Quantity 1.
                        if(c.IsDisplayExtra == true && c.Quantity == 0)
                        {
                            c.Quantity = 1;
                        }
                        if (c.IsDisplayExtra == true)
                        {
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White" ;
                        }
                        return true;
                    });
                    break;
            }
        }

        private void OnClicked_PrintAndSave(object sender, EventArgs e)
        {
            // Nothing happens if OnDrawing is null; SavePhotoAsync is not awaited, so
            // PrintAndSaveOrder starts without waiting for the save.
            CaptureView.OnDrawing?.Invoke(bytes => {
                var bytess = new MemoryStream(bytes);
                DependencyService.Get<IPhotoLibrary>().SavePhotoAsync(bytes, "Northwind", "abc.png");
                VmJalmeBex_ReceiveOrderViewMode.PrintAndSaveOrder(bytes);
            });
        }
    }
}
