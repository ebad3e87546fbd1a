/*
 * Bindable record of one student: identity and login fields, tag, code, name, birth date, parent
 * phone, and morning and afternoon in/out times with their status text, plus display caption,
 * color and flag.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sTime_T_Student : BindableBase
    {
        private Guid _id;
        private string _deviceId;
        private string _userName;
        private string _password;
        private string _tag;
        private string _code;
        private string _name;
        private DateTime? _birthDate;
        private string _birthDateEx;
        private string _parentsPhone;
        private DateTime? _morningInOutDateTime;
        private string _morningInOutDateTimeEx;
        /// <summary>
        /// Both status fields start with the same fixed text, so a student with no recorded time
        /// still shows a status until one is assigned.
        /// </summary>
        private string _morningStatus = "Vắng";
        private DateTime? _afternoonInOutDateTime;
        private string _afternoonInOutDateTimeEx;
        private string _afternoonStatus = "Vắng";
        private Guid? _idClass;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Starts false rather than null. Its setter ignores null, so the value stays true or false
        /// once the object is constructed.
        /// </summary>
        private bool? _isDisplayExtra = false;
        /// <summary>
        /// SetProperty's bool result gates the extra RaisePropertyChanged call. A setter whose
        /// SetProperty returns false raises nothing itself.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } }
        }

        /// <summary>
        /// Exposed as IdDevice over the _deviceId field. Bindings by name must use IdDevice, not
        /// DeviceId as in sTime_V_Student.
        /// </summary>
        public string IdDevice
        {
            get { return _deviceId; }
            set { if (SetProperty(ref _deviceId, value)) { RaisePropertyChanged(nameof(IdDevice)); } }
        }
        public string UserName
        {
            get { return _userName; }
            set { if (SetProperty(ref _userName, value)) { RaisePropertyChanged(nameof(UserName)); } }
        }

        public string Password
        {
            get { return _password; }
            set { if (SetProperty(ref _password, value)) { RaisePropertyChanged(nameof(Password)); } }
        }

        public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) { RaisePropertyChanged(nameof(Tag)); } }
        }
        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); } }
        }

        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } }
        }

        public DateTime? BirthDate
        {
            get { return _birthDate; }
            set { if (SetProperty(ref _birthDate, value)) { RaisePropertyChanged(nameof(BirthDate)); } }
        }

        /// <summary>
        /// A string kept beside BirthDate. Nothing in this class derives one from the other, so
        /// code that sets BirthDate must also set BirthDateEx itself if both are shown.
        /// </summary>
        public string BirthDateEx
        {
            get { return _birthDateEx; }
            set { if (SetProperty(ref _birthDateEx, value)) { RaisePropertyChanged(nameof(BirthDateEx)); } }
        }

        public string ParentsPhone
        {
            get { return _parentsPhone; }
            set { if (SetProperty(ref _parentsPhone, value)) { RaisePropertyChanged(nameof(ParentsPhone)); } }
        }
        public DateTime? MorningInOutDateTime
        {
            get { return _morningInOutDateTime; }
            set { if (SetProperty(ref _morningInOutDateTime, value)) { RaisePropertyChanged(nameof(MorningInOutDateTime)); } }
        }

        /// <summary>
        /// Same pairing as BirthDateEx: the text and the DateTime are set separately and can
        /// disagree.
        /// </summary>
        public string MorningInOutDateTimeEx
        {
            get { return _morningInOutDateTimeEx; }
            set { if (SetProperty(ref _morningInOutDateTimeEx, value)) { RaisePropertyChanged(nameof(MorningInOutDateTimeEx)); } }
        }
        /// <summary>
        /// Can be set to any string, including null. Only the initial value is fixed.
        /// </summary>
        public string MorningStatus
        {
            get { return _morningStatus; }
            set { if (SetProperty(ref _morningStatus, value)) { RaisePropertyChanged(nameof(MorningStatus)); } }
        }

        /// <summary>
        /// The afternoon fields mirror the morning ones, so each half-day keeps its own time, text
        /// and status.
        /// </summary>
        public DateTime? AfternoonInOutDateTime
        {
            get { return _afternoonInOutDateTime; }
            set { if (SetProperty(ref _afternoonInOutDateTime, value)) { RaisePropertyChanged(nameof(AfternoonInOutDateTime)); } }
        }

        public string AfternoonInOutDateTimeEx
        {
            get { return _afternoonInOutDateTimeEx; }
            set { if (SetProperty(ref _afternoonInOutDateTimeEx, value)) { RaisePropertyChanged(nameof(AfternoonInOutDateTimeEx)); } }
        }
        public string AfternoonStatus
        {
            get { return _afternoonStatus; }
            set { if (SetProperty(ref _afternoonStatus, value)) { RaisePropertyChanged(nameof(AfternoonStatus)); } }
        }
        /// <summary>
        /// Null is ignored: after IdClass = g, assigning null leaves g in place, so this setter
        /// cannot clear the class link. IdBranch and IdOrg use the same guard.
        /// </summary>
        public Guid? IdClass
        {
            get { return _idClass; }
            set { if (value.HasValue && SetProperty(ref _idClass, value)) { RaisePropertyChanged(nameof(IdClass)); } }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } }
        }
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } }
        }

        /// <summary>
        /// ChosenCaption and ChosenColor are plain strings with no link to each other or to the
        /// status fields.
        /// </summary>
        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } }
        }
        /// <summary>
        /// Uses the same null guard. Starting from false, setting true and then false both apply,
        /// but setting null leaves the last value.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } }
        }
    }
}
