/*
 * Shows a full-screen page whose bindings come from a view model taken from DependencyService, and
 * exports its two data grids to separate Excel files. Each grid becomes a workbook, is written to
 * memory and is handed to the platform ISave service, which does the actual file writing.
 */
using sApp.DependencyServices;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms.Exporting;
using Syncfusion.XlsIO;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Org_ClassView : ContentPage
    {
        public sTime_Org_ClassViewModel VmsTime_All_StudentViewModel { get; set; }
        public sTime_Org_ClassView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // DependencyService.Get returns a shared instance by default, so every page built this
            // way binds to the same view model.
            this.VmsTime_All_StudentViewModel = DependencyService.Get<sTime_Org_ClassViewModel>();
            this.BindingContext = this.VmsTime_All_StudentViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {

        }

        private void ExportToExcel_Clicked(object sender, EventArgs e)
        {
            DataGridExcelExportingController excelExport = new DataGridExcelExportingController();
            // The same controller is reused for both grids.
            var excelEngine1 = excelExport.ExportToExcel(this.dataGrid);
            var workBook1 = excelEngine1.Excel.Workbooks[0];
            MemoryStream stream = new MemoryStream();
            // The workbook is written to the stream before it is closed and its engine disposed.
            workBook1.SaveAs(stream);
            workBook1.Close();
            excelEngine1.Dispose();
            // The fourteen-digit yyyyMMddHHmmss timestamp keeps repeated exports from reusing a
            // name.
            DependencyService.Get<ISave>().Save("Morning" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/msexcel", stream);

            var excelEngine2 = excelExport.ExportToExcel(this.dataGrid2);
            var workBook2 = excelEngine2.Excel.Workbooks[0];
            // A fresh stream keeps the second workbook from being appended after the first.
            stream = new MemoryStream();
            workBook2.SaveAs(stream);
            workBook2.Close();
            excelEngine2.Dispose();
            DependencyService.Get<ISave>().Save("Afternoon" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/msexcel", stream);
        }

    }

}
