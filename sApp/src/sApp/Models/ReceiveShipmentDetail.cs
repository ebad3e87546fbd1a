/*
 * Holds one displayable step for a shipment-receiving view: a title, description, date and time as
 * plain text, plus a step status and progress value typed for the Syncfusion progress bar. Each
 * setter stores the value through SetProperty from the BindableBase parent. It then raises a
 * notification named after the property only when that call returns true, so bound views refresh
 * as values change.
 */
using Corcav.Behaviors;
using Syncfusion.XForms.ProgressBar;

namespace sApp.Models
{
    public class ReceiveShipmentDetail:Mvvm.BindableBase
    {
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (SetProperty(ref _title, value))
                { RaisePropertyChanged("Title"); }

            }
        }


        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                if (SetProperty(ref _description, value))
                { RaisePropertyChanged("Description"); }

            }
        }


        private string _date;
        public string Date
        {
            get { return _date; }
            set
            {
                if (SetProperty(ref _date, value))
                { RaisePropertyChanged("Date"); }

            }
        }


        private string _time;
        public string Time
        {
            get { return _time; }
            set
            {
                if (SetProperty(ref _time, value))
                { RaisePropertyChanged("Time"); }

            }
        }


        /// <summary>
        /// Nullable, so a step can have no status; null is stored like any other value.
        /// </summary>
        private StepStatus? _status;
        public StepStatus? Status
        {
            get { return _status; }
            set
            {
                if (SetProperty(ref _status, value))
                { RaisePropertyChanged("Status"); }
            }
        }

        /// <summary>
        /// No range is checked here, so any integer or null passes straight to bindings.
        /// </summary>
        private int? _progressValue;
        public int? ProgressValue
        {
            get { return _progressValue; }
            set
            {
                if (SetProperty(ref _progressValue, value))
                { RaisePropertyChanged("ProgressValue"); }
            }
        }

    }
}
