/*
 * Holds one record of login name, password, contact details, coordinates, location and device id
 * as a bindable object. Each setter calls RaisePropertyChanged with its own name only when
 * SetProperty returns true. Identifiers here are long and long? rather than Guid, so the keys
 * differ in type from the Guid ids of sTime_T_Staff and sTime_T_Org. Latitude and Longtitude are
 * strings kept apart from GPSLocation, and nothing in the class derives one from the other.
 * IdBranch and IdOrg ignore null assignments.
 */
using sApp;
using sApp.Mvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace sApp.Models
{
    public class sTime_T_Parents : BindableBase
    {
        #region public properties
        private long _id;
        /// <summary>
        /// Id is a non-nullable long, so a new instance has Id 0 until a value is assigned.
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); }; }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { if (SetProperty(ref _userName, value)) { RaisePropertyChanged(nameof(UserName)); }; }
        }
        private string _password;
        public string Password
        {
            get { return _password; }
            set { if (SetProperty(ref _password, value)) { RaisePropertyChanged(nameof(Password)); }; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); }; }
        }
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set { if (SetProperty(ref _phone, value)) { RaisePropertyChanged(nameof(Phone)); }; }
        }
        private string _email;
        public string Email
        {
            get { return _email; }
            set { if (SetProperty(ref _email, value)) { RaisePropertyChanged(nameof(Email)); }; }
        }
        private string _address;
        public string Address
        {
            get { return _address; }
            set { if (SetProperty(ref _address, value)) { RaisePropertyChanged(nameof(Address)); }; }
        }
        private string _latitude;
        /// <summary>
        /// This is the text form of the coordinate. Setting it does not touch GPSLocation, and
        /// setting GPSLocation updates neither this nor Longtitude.
        /// </summary>
        public string Latitude
        {
            get { return _latitude; }
            set { if (SetProperty(ref _latitude, value)) { RaisePropertyChanged(nameof(Latitude)); }; }
        }
        private string _longtitude;
        public string Longtitude
        {
            get { return _longtitude; }
            set { if (SetProperty(ref _longtitude, value)) { RaisePropertyChanged(nameof(Longtitude)); }; }
        }

        private Location _location;
        /// <summary>
        /// Holds a Xamarin.Essentials Location, and the setter has no null check of its own.
        /// </summary>
        public Location GPSLocation
        {
            get { return _location; }
            set { if (SetProperty(ref _location, value)) { RaisePropertyChanged(nameof(GPSLocation)); }; }
        }

        private string _deviceId;
        public string DeviceId
        {
            get { return _deviceId; }
            set { if (SetProperty(ref _deviceId, value)) { RaisePropertyChanged(nameof(DeviceId)); }; }
        }
        private long? _idBranch;
        public long? IdBranch
        {
            get { return _idBranch; }
            // The HasValue test drops null, so once a branch id is set it stays until another long
            // replaces it. IdOrg below works the same way.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); }; }
        }

        private long? _idOrg;
        public long? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); }; }
        }
        #endregion public properties

        // Using for Syncfusion Chosen
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); }; }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); }; }
        }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// The flag starts false and the setter ignores null, so it is never null when read.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); }; }
        }



    }
}
