/*
 * Plain counterpart of the receive step with no change notification, where Status and
 * ProgressValue start at their type defaults instead of null.
 */
using Syncfusion.XForms.ProgressBar;

namespace elviZo.Models
{
    public class JalmeBex_ReturnShipmentDetail
    {
		public string Title { get; set; }

		public string Description { get; set; }

		public string Date { get; set; }

		public string Time { get; set; }

		public StepStatus Status { get; set; }

		public int ProgressValue { get; set; }
    }
}
