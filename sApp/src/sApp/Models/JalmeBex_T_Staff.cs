/*
 * Holds a staff member's login, contact, department, title, coordinates and shop, branch and org
 * ids for data binding. Each setter writes through SetProperty and calls RaisePropertyChanged only
 * when SetProperty returns true. Department and StaffTitle each come as an id plus a display
 * string in separate fields, and nothing here keeps each pair in step. The UserName setter also
 * writes Phone, so assignment order decides the final phone value.
 */
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    #region Model Table JalmeBex_T_Staff
    public class JalmeBex_T_Staff : Mvvm.BindableBase
    {
        public Guid Id { get { return _id; } set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); } }
        
        public string IdDevice { get { return _idDevice; } set { if (SetProperty(ref _idDevice, value)) RaisePropertyChanged("IdDevice"); } }
        public Guid? IdUser { get { return _idUser; } set { if (SetProperty(ref _idUser, value)) RaisePropertyChanged("IdUser"); } }

        /// <summary>
        /// After a change, the new user name is copied into Phone through Phone's own setter. For
        /// example, Phone = "x" then UserName = "y" leaves Phone as "y"; a later Phone assignment
        /// wins and leaves UserName alone.
        /// </summary>
        public string UserName { get { return _userName; } set { if (SetProperty(ref _userName, value)) { Phone = UserName; RaisePropertyChanged("UserName"); } } }
        public string Password { get { return _password; } set { if (SetProperty(ref _password, value)) RaisePropertyChanged("Password"); } }

        public string Code { get { return _code; } set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); } }

        public string Name { get { return _name; } set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); } }
        public string Phone { get { return _phone; } set { if (SetProperty(ref _phone, value)) RaisePropertyChanged("Phone"); } }
        public string Email { get { return _email; } set { if (SetProperty(ref _email, value)) RaisePropertyChanged("Email"); } }
        public string Address { get { return _address; } set { if (SetProperty(ref _address, value)) RaisePropertyChanged("Address"); } }

        /// <summary>
        /// Setting IdDepartment does not look up or change Department, so the shown name can go
        /// stale unless both are assigned.
        /// </summary>
        public Guid? IdDepartment { get { return _iddepartment; } set { if (SetProperty(ref _iddepartment, value)) RaisePropertyChanged("IdDepartment"); } }
        public string Department { get { return _department; } set { if (SetProperty(ref _department, value)) RaisePropertyChanged("Department"); } }

        /// <summary>
        /// The same holds for IdStaffTitle and StaffTitle; both ids accept null, unlike the shop,
        /// branch and org ids.
        /// </summary>
        public Guid? IdStaffTitle { get { return _idstafftitle; } set { if (SetProperty(ref _idstafftitle, value)) RaisePropertyChanged("IdStaffTitle"); } }
        public string StaffTitle { get { return _stafftitle; } set { if (SetProperty(ref _stafftitle, value)) RaisePropertyChanged("StaffTitle"); } }

        /// <summary>
        /// Vĩ độ
        /// </summary>
        public string Latitude { get { return _latitude; } set { if (SetProperty(ref _latitude, value)) RaisePropertyChanged("Latitude"); } }
        /// <summary>
        /// Kinh độ
        /// </summary>
        public string Longtitude { get { return _longtitude; } set { if (SetProperty(ref _longtitude, value)) RaisePropertyChanged("Longtitude"); } }
        /// <summary>
        /// This Location is not derived from the Latitude and Longtitude strings, and they are not
        /// derived from it.
        /// </summary>
        public Location GPSLocation { get { return _location; } set { if (SetProperty(ref _location, value)) RaisePropertyChanged("GPSLocation"); } }
        #region Shop Branch Org
        /// <summary>
        /// A null assignment is skipped before SetProperty, so these ids keep their last non-null
        /// value and raise nothing.
        /// </summary>
        public Guid? IdShop { get { return _idShop; } set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); } }
        public Guid? IdBranch { get { return _idBranch; } set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); } }
        public Guid? IdOrg { get { return _idOrg; } set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); } }
        #endregion
        #region Others
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); } }

        /// <summary>
        /// Initialized to false and rejects null, so it never holds null.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); } }

        #endregion

        private bool? _isDisplayExtra = false;
        private Guid _id;
        private string _userName;
        private string _password;
        private string _code;
        private string _name;
        private string _phone;
        private string _email;
        private string _address;
        private string _latitude;
        private string _longtitude;
        private string _chosenCaption;
        private string _chosenColor;
        private Location _location;
        private string _idDevice;
        private Guid? _idUser;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        #region Department StaffTitle        
        /// <summary>
        /// Backing fields for the department and title pairs; writing them directly skips change
        /// notification.
        /// </summary>
        private Guid? _iddepartment;
        private string _department;
        private Guid? _idstafftitle;
        private string _stafftitle;
        #endregion
    }
    #endregion
}
