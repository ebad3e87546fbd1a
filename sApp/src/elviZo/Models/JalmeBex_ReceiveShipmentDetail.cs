/*
 * Holds one step of a receive-shipment timeline as bindable data: title, description, date and
 * time strings, a Syncfusion progress-bar StepStatus and a progress value. Every setter stores the
 * value through SetProperty and calls RaisePropertyChanged for the same name only when SetProperty
 * returns true.
 */
using Syncfusion.XForms.ProgressBar;

namespace elviZo.Models
{
    public class JalmeBex_ReceiveShipmentDetail : sApp.Mvvm.BindableBase
    {
		private string _title;
		private string _description;
		private string _date;
		private string _time;
		/// <summary>
		/// Status and ProgressValue are nullable and start null, so bound views get null until both
		/// are assigned.
		/// </summary>
		private StepStatus? _status;
		private int? _progressValue;

		public string Title { get => _title; set { if (SetProperty(ref _title, value, nameof(Title))) { RaisePropertyChanged(nameof(Title)); } } }

		public string Description { get => _description; set { if (SetProperty(ref _description, value, nameof(Description))) { RaisePropertyChanged(nameof(Description)); } } }

		public string Date { get => _date; set { if (SetProperty(ref _date, value, nameof(Date))) { RaisePropertyChanged(nameof(Date)); } } }

		public string Time { get => _time; set { if (SetProperty(ref _time, value, nameof(Time))) { RaisePropertyChanged(nameof(Time)); } } }

		public StepStatus? Status { get => _status; set { if (SetProperty(ref _status, value, nameof(Status))) { RaisePropertyChanged(nameof(Status)); } } }

		public int? ProgressValue { get => _progressValue; set { if (SetProperty(ref _progressValue, value, nameof(ProgressValue))) { RaisePropertyChanged(nameof(ProgressValue)); } } }
    }
}
