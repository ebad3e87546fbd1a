/*
 * Uses Syncfusion's grid exporter to turn an SfDataGrid into an Excel workbook held in a
 * MemoryStream. The file is named after the class number and the current local time.
 */
using System;
using System.IO;
using sApp.Models;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Exporting;

namespace sApp.ViewModels
{
    /// <summary>
    /// Puts an attendance grid (sTime_Org_ClassView) into an Excel workbook, ready to be written
    /// to a file.
    /// </summary>
    public class DataGridExcelEngineViewModel
    {
        public ExcelModel CreateDataGridForClass(int classNumber, SfDataGrid dataGrid)
        {
            DataGridExcelExportingController excelExport = new DataGridExcelExportingController();
            var excelEngine = excelExport.ExportToExcel(dataGrid);
            // The export holds the grid in the engine's first workbook.
            var workBook = excelEngine.Excel.Workbooks[0];
            MemoryStream stream = new MemoryStream();
            // The workbook is written out before it is closed and the engine disposed, because
            // after that it can no longer be saved.
            workBook.SaveAs(stream);
            workBook.Close();
            excelEngine.Dispose();
            // The yyyyMMddHHmmss stamp adds 14 digits, so class 3 yields "Class3_" followed by
            // those digits and ".xlsx".
            return new ExcelModel
            {
                FileName = "Class" + classNumber + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx",
                Stream = stream
            };
        }
    }
}
