// Stand-in for Syncfusion.SfDataGrid.XForms.Exporting.DataGridExcelExportingController: puts a grid's
// header row and its records' cell texts, column by column as shown, into a new workbook.
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XlsIO;

namespace Syncfusion.SfDataGrid.XForms.Exporting
{
    public class DataGridExcelExportingController
    {
        public ExcelEngine ExportToExcel(SfDataGrid dataGrid)
        {
            IReadOnlyList<object> records = dataGrid.Records;
            var rows = new List<IList<string>> { dataGrid.Columns.Select(c => c.HeaderText ?? c.MappingName).ToList() };
            rows.AddRange(records.Select(r => (IList<string>)dataGrid.Columns.Select(c => c.GetCellText(r)).ToList()));
            var engine = new ExcelEngine();
            engine.AddWorkbook(rows);
            return engine;
        }
    }
}
