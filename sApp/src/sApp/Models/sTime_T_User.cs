/*
 * Bindable user account with long IDs. It holds name, password, phone, email and type, optional
 * links to staff, customer, vendor, user group, branch and organization, and display fields. Each
 * setter calls RaisePropertyChanged for its own name only when SetProperty returns true.
 */
using sApp.Mvvm;

namespace sApp.Models
{
    public class sTime_T_User : BindableBase
    {
        private long _id;
        private string _name;
        private string _password;
        private string _phone;
        private string _email;
        private string _userType;
        /// <summary>
        /// Nullable IDs start null, meaning not linked. Unlike in sTime_T_Student these are long
        /// rather than Guid, so the two classes' IdBranch and IdOrg cannot be compared directly.
        /// </summary>
        private long? _idStaff;
        private long? _idCustomer;
        private long? _idVendor;
        private long? _idUserGroup;
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Starts false. Because its setter has a null guard, it stays true or false from
        /// construction on.
        /// </summary>
        private bool? _isDisplayExtra = false;
        private long? _idBranch;
        private long? _idOrg;
        private string _userGroup;
        private string _customer;
        public long Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } }
        }

        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } }
        }

        public string Password
        {
            get { return _password; }
            set { if (SetProperty(ref _password, value)) { RaisePropertyChanged(nameof(Password)); } }
        }

        public string Phone
        {
            get { return _phone; }
            set { if (SetProperty(ref _phone, value)) { RaisePropertyChanged(nameof(Phone)); } }
        }

        public string Email
        {
            get { return _email; }
            set { if (SetProperty(ref _email, value)) { RaisePropertyChanged(nameof(Email)); } }
        }

        /// <summary>
        /// UserType is free text, and no value is checked here.
        /// </summary>
        public string UserType
        {
            get { return _userType; }
            set { if (SetProperty(ref _userType, value)) { RaisePropertyChanged(nameof(UserType)); } }
        }

        /// <summary>
        /// Null is ignored: after IdStaff = 7, setting null keeps 7, so a link can be replaced by
        /// another ID but not removed through this property. IdCustomer, IdVendor, IdUserGroup,
        /// IdBranch and IdOrg share this guard.
        /// </summary>
        public long? IdStaff
        {
            get { return _idStaff; }
            set { if (value.HasValue && SetProperty(ref _idStaff, value)) { RaisePropertyChanged(nameof(IdStaff)); } }
        }

        public long? IdCustomer
        {
            get { return _idCustomer; }
            set { if (value.HasValue && SetProperty(ref _idCustomer, value)) { RaisePropertyChanged(nameof(IdCustomer)); } }
        }

        public long? IdVendor
        {
            get { return _idVendor; }
            set { if (value.HasValue && SetProperty(ref _idVendor, value)) { RaisePropertyChanged(nameof(IdVendor)); } }
        }

        public long? IdUserGroup
        {
            get { return _idUserGroup; }
            set { if (value.HasValue && SetProperty(ref _idUserGroup, value)) { RaisePropertyChanged(nameof(IdUserGroup)); } }
        }

        /// <summary>
        /// Customer and UserGroup are strings kept apart from IdCustomer and IdUserGroup. Setting
        /// one member of a pair does not update the other.
        /// </summary>
        public string Customer
        {
            get { return _customer; }
            set { if (SetProperty(ref _customer, value)) { RaisePropertyChanged(nameof(Customer)); } }
        }

        public string UserGroup
        {
            get { return _userGroup; }
            set { if (SetProperty(ref _userGroup, value)) { RaisePropertyChanged(nameof(UserGroup)); } }
        }

        /// <summary>
        /// Caption and color strings for display, set independently of every other field.
        /// </summary>
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } }
        }

        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } }
        }
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } }
        }

        /// <summary>
        /// Declared after IsDisplayExtra, but it follows the same guard as the other IDs.
        /// </summary>
        public long? IdBranch
        {
            get { return _idBranch; }
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } }
        }

        public long? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } }
        }
    }
}
