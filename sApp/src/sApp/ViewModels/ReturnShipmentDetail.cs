/*
 * Holds one step of a return shipment's timeline as bindable state: title, description, date and
 * time as text, plus a Syncfusion progress-bar StepStatus and a progress value. Every setter
 * stores the value through SetProperty and raises the change notification by name only when that
 * call returns true.
 */
using Syncfusion.XForms.ProgressBar;

namespace sApp.ViewModels
{
    public class ReturnShipmentDetail : Mvvm.BindableBase
    {
        #region Properties
        private string _title;

        public string Title
        {
            get { return _title; }
            set { if (SetProperty(ref _title, value)) RaisePropertyChanged("Title"); }
        }
		
        private string _description;

        public string Description
        {
            get { return _description; }
            set { if (SetProperty(ref _description, value)) RaisePropertyChanged("Description"); }
        }
		
        private string _date;

        public string Date
        {
            get { return _date; }
            set { if (SetProperty(ref _date, value)) RaisePropertyChanged("Date"); }
        }
		
        private string _time;

        public string Time
        {
            get { return _time; }
            set { if (SetProperty(ref _time, value)) RaisePropertyChanged("Time"); }
        }
		
        /// <summary>
        /// Nullable, so a step can exist with no StepStatus assigned.
        /// </summary>
        private StepStatus? _status;

        public StepStatus? Status
        {
            get { return _status; }
            set { if (SetProperty(ref _status, value)) RaisePropertyChanged("Status"); }
        }
		
        /// <summary>
        /// No range is enforced here, so any int or null reaches bindings as given.
        /// </summary>
        private int? _progressValue;

        public int? ProgressValue
        {
            get { return _progressValue; }
            set { if (SetProperty(ref _progressValue, value)) RaisePropertyChanged("ProgressValue"); }
        }
        #endregion
    }
}
