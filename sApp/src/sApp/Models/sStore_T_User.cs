/*
 * Holds one user record as a bindable object. Each property stores its value in a private field
 * and calls RaisePropertyChanged with its own name when SetProperty reports a change, so bound
 * views can refresh. The Guid? identifiers ignore null, so once one holds a value it can be
 * replaced but never cleared through its setter. IsActive and IsAdmin do accept null.
 * ChosenCaption, ChosenColor and IsDisplayExtra carry display state next to the record's data.
 */
using sApp;
using sApp.Mvvm;
using Xamarin.Essentials;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XlsIO;
using System;
using Xamarin.Forms;

namespace sApp.Models
{
    public class sStore_T_User : BindableBase
    {
        #region public properties
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // RaisePropertyChanged runs only when SetProperty returns true, so its result alone
            // decides whether bound views hear of the assignment.
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); }; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); }; }
        }
        private string _password;
        public string Password
        {
            get { return _password; }
            set { if (SetProperty(ref _password, value)) { RaisePropertyChanged(nameof(Password)); }; }
        }
        private string _phone;
        private string _email;
        private string _userKind;
        public string UserKind
        {
            get { return _userKind; }
            set { if (SetProperty(ref _userKind, value)) { RaisePropertyChanged(nameof(UserKind)); }; }
        }
        private Guid? _idPerson;
        public Guid? IdPerson
        {
            get { return _idPerson; }
            // The HasValue test runs first, so assigning null stops before SetProperty: _idPerson
            // keeps its previous Guid and no notification is raised. A new instance reads null
            // until a value is assigned.
            set { if (value.HasValue && SetProperty(ref _idPerson, value)) { RaisePropertyChanged(nameof(IdPerson)); }; }
        }
        private Guid? _idUserGroup;
        public Guid? IdUserGroup
        {
            get { return _idUserGroup; }
            set { if (value.HasValue && SetProperty(ref _idUserGroup, value)) { RaisePropertyChanged(nameof(IdUserGroup)); }; }
        }

        /// <summary>
        /// These text fields for group, customer, staff and vendor sit beside the Guid identifiers,
        /// and nothing in this class keeps them consistent with IdUserGroup.
        /// </summary>
        private string _userGroup;
        public string UserGroup
        {
            get { return _userGroup; }
            set { if (SetProperty(ref _userGroup, value)) { RaisePropertyChanged(nameof(UserGroup)); }; }
        }
        private string _customer;
        public string Customer
        {
            get { return _customer; }
            set { if (SetProperty(ref _customer, value)) { RaisePropertyChanged(nameof(Customer)); }; }
        }
        private string _staff;
        public string Staff
        {
            get { return _staff; }
            set { if (SetProperty(ref _staff, value)) { RaisePropertyChanged(nameof(Staff)); }; }
        }
        private string _vendor;
        public string Vendor
        {
            get { return _vendor; }
            set { if (SetProperty(ref _vendor, value)) { RaisePropertyChanged(nameof(Vendor)); }; }
        }
        private bool? _isActive;
        public bool? IsActive
        {
            get { return _isActive; }
            // There is no HasValue test here, unlike the Guid? setters, so IsActive can go back to
            // null and has three states: true, false or null.
            set { if (SetProperty(ref _isActive, value)) { RaisePropertyChanged(nameof(IsActive)); }; }
        }
        private bool? _isAdmin;
        public bool? IsAdmin
        {
            get { return _isAdmin; }
            set { if (SetProperty(ref _isAdmin, value)) { RaisePropertyChanged(nameof(IsAdmin)); }; }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // The null rule is the same as for IdPerson: setting null leaves the previous shop id
            // in place. IdBranch and IdOrg below behave the same way.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); }; }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); }; }
        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); }; }
        }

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

        /// <summary>
        /// The field starts at false and the setter ignores null, so through this property
        /// IsDisplayExtra always reads true or false, never null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); }; }
        }
        #endregion public properties
    }
}
