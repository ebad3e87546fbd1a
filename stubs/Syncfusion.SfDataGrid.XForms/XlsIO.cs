// Stand-in for Syncfusion.XlsIO (assembly Syncfusion.XlsIO.Portable, put here in Syncfusion.SfDataGrid.XForms
// because the app reaches it only through the grid's Excel export): an engine holding workbooks of text
// rows. SaveAs writes the first sheet as a minimal .xlsx package (one worksheet, inline strings) that any
// spreadsheet reader can open.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace Syncfusion.XlsIO
{
    /// <summary>
    /// Rows given to AddWorkbook become a Workbook, which SaveAs writes as a one-sheet .xlsx. Close
    /// drops the rows, so a later SaveAs throws ObjectDisposedException, and Dispose only empties
    /// the engine's list. These interfaces carry only the Workbooks indexer, SaveAs and Close,
    /// unlike XlsIO's, which also expose worksheets, ranges and styles. Every cell is written as an
    /// inline string, with no formatting.
    /// </summary>
    public interface IApplication
    {
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook this[int index] { get; }
    }

    public interface IWorkbook
    {
        void SaveAs(Stream stream);
        void Close();
    }

    public class ExcelEngine : IDisposable
    {
        private readonly Application application = new Application();

        public IApplication Excel => application;

        internal IWorkbook AddWorkbook(IEnumerable<IList<string>> rows)
        {
            var workbook = new Workbook(rows);
            application.Books.Add(workbook);
            return workbook;
        }

        public void Dispose()
        {
            application.Books.Clear();
        }

        private class Application : IApplication, IWorkbooks
        {
            public readonly List<IWorkbook> Books = new List<IWorkbook>();

            public IWorkbooks Workbooks => this;

            public IWorkbook this[int index] => Books[index];
        }
    }

    internal class Workbook : IWorkbook
    {
        private List<IList<string>> rows;

        public Workbook(IEnumerable<IList<string>> rows)
        {
            this.rows = new List<IList<string>>(rows);
        }

        public void SaveAs(Stream stream)
        {
            if (rows == null)
                throw new ObjectDisposedException(nameof(Workbook));
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true))
            {
                Add(zip, "[Content_Types].xml",
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Add(zip, "_rels/.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add(zip, "xl/workbook.xml",
                    "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                    "<sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Add(zip, "xl/_rels/workbook.xml.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                var sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                for (int r = 0; r < rows.Count; r++)
                {
                    sheet.Append("<row r=\"").Append(r + 1).Append("\">");
                    for (int c = 0; c < rows[r].Count; c++)
                        sheet.Append("<c r=\"").Append(ColumnName(c)).Append(r + 1).Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">")
                            .Append(SecurityElement.Escape(rows[r][c] ?? "")).Append("</t></is></c>");
                    sheet.Append("</row>");
                }
                Add(zip, "xl/worksheets/sheet1.xml", sheet.Append("</sheetData></worksheet>").ToString());
            }
        }

        public void Close()
        {
            rows = null;
        }

        private static void Add(ZipArchive zip, string name, string xml)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
        }

        private static string ColumnName(int index)
        {
            string name = "";
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }
    }
}
