using System.IO;

namespace sApp.Models
{
    /// <summary>
    /// An exported workbook: its file name and bytes, or a message when there is none.
    /// </summary>
    public class ExcelModel
    {
        public string FileName { get; set; }
        public MemoryStream Stream { get; set; }
        public string Message { get; set; }
    }
}
