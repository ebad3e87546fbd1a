/*
 * Holds one record with the same login, contact and location fields as sTime_T_Staff, plus text
 * for kind, occupation, title, department, org and class name, and a class identifier. Every
 * property stores into a private field and raises RaisePropertyChanged for its own name only when
 * SetProperty reports a change. The descriptive fields are plain strings, so nothing here ties
 * Department, Org or ClassName to IdBranch, IdOrg or IdClass. The Guid? identifiers ignore null,
 * and IsDisplayExtra starts false and never becomes null.
 */
using sApp;
using sApp.Mvvm;
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    public class sTime_V_Staff : BindableBase
    {
        #region public properties
        private Guid _id;
        /// <summary>
        /// The type is non-nullable, so Id reads Guid.Empty until it is assigned.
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
        private string _staffKind;
        public string StaffKind
        {
            get { return _staffKind; }
            set { if (SetProperty(ref _staffKind, value)) { RaisePropertyChanged(nameof(StaffKind)); }; }
        }
        private string _staffOccupation;
        public string StaffOccupation
        {
            get { return _staffOccupation; }
            set { if (SetProperty(ref _staffOccupation, value)) { RaisePropertyChanged(nameof(StaffOccupation)); }; }
        }
        private string _staffTitle;
        public string StaffTitle
        {
            get { return _staffTitle; }
            set { if (SetProperty(ref _staffTitle, value)) { RaisePropertyChanged(nameof(StaffTitle)); }; }
        }
        private string _deparment;
        /// <summary>
        /// The property is backed by _deparment, but the notification uses the name Department,
        /// which is what bindings see.
        /// </summary>
        public string Department
        {
            get { return _deparment; }
            set { if (SetProperty(ref _deparment, value)) { RaisePropertyChanged(nameof(Department)); }; }
        }
        private string _org;
        /// <summary>
        /// Org is display text only. IdOrg below holds the identifier, and the two are set
        /// separately.
        /// </summary>
        public string Org
        {
            get { return _org; }
            set { if (SetProperty(ref _org, value)) { RaisePropertyChanged(nameof(Org)); }; }
        }
        private string _latitude;
        /// <summary>
        /// Latitude and Longtitude are strings kept apart from GPSLocation, so assigning one does
        /// not update the other.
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
            set { if (SetProperty(ref _location, value)) { RaisePropertyChanged(nameof(GPSLocation)); }; }
        }

        private Guid? _idClass;
        /// <summary>
        /// The HasValue check comes first, so null leaves the current class id in place and raises
        /// nothing.
        /// </summary>
        public Guid? IdClass
        {
            get { return _idClass; }
            set { if (value.HasValue && SetProperty(ref _idClass, value)) { RaisePropertyChanged(nameof(IdClass)); }; }
        }
        private string _className;
        /// <summary>
        /// The name is set independently of IdClass, so changing IdClass does not refresh it.
        /// </summary>
        public string ClassName
        {
            get { return _className; }
            set { if (SetProperty(ref _className, value)) { RaisePropertyChanged(nameof(ClassName)); }; }
        }

        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // The same null rule as IdClass applies here and to IdOrg below, so neither id can be
            // cleared through its setter.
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
        /// The flag is false from construction and null assignments are skipped, so the value is
        /// always true or false.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); }; }
        }



    }
}
