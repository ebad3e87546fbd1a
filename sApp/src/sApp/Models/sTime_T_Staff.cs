/*
 * Holds one record of device id, tag, login, contact details, coordinates and location as a
 * bindable object. Each setter calls RaisePropertyChanged for its own property only when
 * SetProperty reports a change. The identifiers are Guids, as in sStore_T_User and sTime_T_Org,
 * unlike the long keys in sTime_T_Parents. Latitude, Longtitude and GPSLocation are separate
 * values that this class never syncs. IdBranch and IdOrg skip null assignments, and IsDisplayExtra
 * starts false and stays non-null.
 */
using sApp;
using sApp.Mvvm;
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    public class sTime_T_Staff : BindableBase
    {
        #region public properties
        private Guid _id;
        /// <summary>
        /// The type is non-nullable, so an unassigned instance reads Guid.Empty.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); }; }
        }
        private string _deviceId;
        public string DeviceId
        {
            get { return _deviceId; }
            // The device id is kept as text with no format check.
            set { if (SetProperty(ref _deviceId, value)) { RaisePropertyChanged(nameof(DeviceId)); }; }
        }
        private string _tag;
        public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) { RaisePropertyChanged(nameof(Tag)); }; }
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
        /// Coordinates are stored as strings. Changing them leaves GPSLocation untouched, so code
        /// that needs both must set both.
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
        public Location GPSLocation
        {
            get { return _location; }
            // Takes a Xamarin.Essentials Location object, and no null check is made in the setter
            // itself.
            set { if (SetProperty(ref _location, value)) { RaisePropertyChanged(nameof(GPSLocation)); }; }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // HasValue is tested before SetProperty, so assigning null neither changes the field
            // nor raises a notification. IdOrg below follows the same rule.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); }; }
        }

        private Guid? _idOrg;
        public Guid? IdOrg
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
        /// The flag begins as false, and because null is ignored, readers always get true or false.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); }; }
        }



    }
}
