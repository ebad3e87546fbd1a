/*
 * Five bindable classes for users, user functions, user groups, vendors and warehouses. Each is
 * keyed by a Guid Id that nothing in this file generates or marks as a sqlite-net key. Every
 * setter stores its value through SetProperty from BindableBase and raises PropertyChanged for its
 * own name only when that call returns true. Every nullable Guid property, and IsDisplayExtra,
 * checks HasValue first, so once set it cannot be put back to null through the property. IsActive
 * and IsAdmin accept null.
 */
using System;
using SQLite;
using sApp.Mvvm;

namespace sApp.Models
{
    /// <summary>
    /// sys_user，用户账户信息：账号为手机号
    /// </summary>
    public class JalmeBex_T_User : BindableBase
    {
        /// <summary>
        /// Id has no initializer and no key attribute, so a caller must assign the Guid before the
        /// record can be told apart from another.
        /// </summary>
        private Guid _id;
        public Guid Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _name;
        /// <summary>
        /// Name is an unchecked string. Any value, including null, goes to SetProperty.
        /// </summary>
        public string Name { get => _name; set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } } }

        private string _password;
        public string Password { get => _password; set { if (SetProperty(ref _password, value)) { RaisePropertyChanged(nameof(Password)); } } }

        private string _phone;
        private string _email;

        private string _userKind;
        /// <summary>
        /// UserKind is free text. This class does not restrict it to a fixed set of values.
        /// </summary>
        public string UserKind { get => _userKind; set { if (SetProperty(ref _userKind, value)) { RaisePropertyChanged(nameof(UserKind)); } } }

        private Guid? _idPerson = null;
        /// <summary>
        /// IdPerson starts null, and its setter ignores null assignments, as do the other nullable
        /// Guid properties in this file. For example, after IdPerson = g and then IdPerson = null,
        /// reading IdPerson still returns g, and the second assignment raises no notification here.
        /// </summary>
        public Guid? IdPerson { get => _idPerson; set { if (value.HasValue && SetProperty(ref _idPerson, value)) { RaisePropertyChanged(nameof(IdPerson)); } } }

        private Guid? _idUserGroup = null;
        /// <summary>
        /// IdUserGroup and the UserGroup string below are separate fields. Nothing here fills one
        /// from the other, so both must be set to stay consistent.
        /// </summary>
        public Guid? IdUserGroup { get => _idUserGroup; set { if (value.HasValue && SetProperty(ref _idUserGroup, value)) { RaisePropertyChanged(nameof(IdUserGroup)); } } }
        
        private string _userGroup;
        public string UserGroup { get => _userGroup; set { if (SetProperty(ref _userGroup, value)) { RaisePropertyChanged(nameof(UserGroup)); } } }

        private string _customer;
        /// <summary>
        /// Customer, Staff and Vendor are held as text rather than Guid references, and none of
        /// them is filtered for null.
        /// </summary>
        public string Customer { get => _customer; set { if (SetProperty(ref _customer, value)) { RaisePropertyChanged(nameof(Customer)); } } }

        private string _staff;
        public string Staff { get => _staff; set { if (SetProperty(ref _staff, value)) { RaisePropertyChanged(nameof(Staff)); } } }

        private string _vendor;
        public string Vendor { get => _vendor; set { if (SetProperty(ref _vendor, value)) { RaisePropertyChanged(nameof(Vendor)); } } }

        private Guid? _iduserfunction;
        /// <summary>
        /// IdUserFunction follows the nullable Guid rule: null is dropped. Its paired UserFunction
        /// string, unlike it, accepts null.
        /// </summary>
        public Guid? IdUserFunction { get { return _iduserfunction; } set { if (value.HasValue && SetProperty(ref _iduserfunction, value)) { RaisePropertyChanged(nameof(IdUserFunction)); } } }
        private string _userfuncion;
        public string UserFunction { get => _userfuncion; set { if (SetProperty(ref _userfuncion, value)) { RaisePropertyChanged(nameof(UserFunction)); } } }
        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        private bool? _isActive;
        /// <summary>
        /// IsActive has no HasValue check and no initializer, so it starts as null and can be set
        /// back to null. Readers must handle null, true and false.
        /// </summary>
        public bool? IsActive { get => _isActive; set { if (SetProperty(ref _isActive, value)) { RaisePropertyChanged(nameof(IsActive)); } } }
        
        private bool? _isAdmin;
        /// <summary>
        /// IsAdmin behaves like IsActive: it starts null and null can be assigned. Only an explicit
        /// true reads as true.
        /// </summary>
        public bool? IsAdmin { get => _isAdmin; set { if (SetProperty(ref _isAdmin, value)) { RaisePropertyChanged(nameof(IsAdmin)); } } }

        private Guid? _idShop = null;
        /// <summary>
        /// IdShop, IdBranch and IdOrg appear with the same null-dropping setter on all five classes
        /// in this file. None of them is checked against the others.
        /// </summary>
        public Guid? IdShop { get => _idShop; set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); } } }

        private Guid? _idBranch = null;
        public Guid? IdBranch { get => _idBranch; set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } } }

        private Guid? _idOrg = null;
        public Guid? IdOrg { get => _idOrg; set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } } }
        
        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Starts as false, and null assignments are ignored, as in every class in this file.
        /// </summary>
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }


    }

    /// <summary>
    /// sys_user_function，用户职务：普通职务，客户职务，店员职务，供应商职务
    /// </summary>
    public class JalmeBex_T_UserFunction : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// Id is a plain Guid with no default set here. Callers supply it, as with JalmeBex_T_User.
        /// </summary>
        public Guid Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _code;
        /// <summary>
        /// Code and Name are unchecked strings. This class does not enforce that Code is unique or
        /// non-empty.
        /// </summary>
        public string Code { get => _code; set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); } } }

        private string _name;
        public string Name { get => _name; set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } } }

        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        /// <summary>
        /// A null assignment is dropped here, as in JalmeBex_T_User.
        /// </summary>
        private Guid? _idShop = null;
        public Guid? IdShop { get => _idShop; set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); } } }

        private Guid? _idBranch = null;
        /// <summary>
        /// IdBranch and IdOrg use the same setter as IdShop above. Once assigned, a value can only
        /// be replaced by another Guid.
        /// </summary>
        public Guid? IdBranch { get => _idBranch; set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } } }

        private Guid? _idOrg = null;
        public Guid? IdOrg { get => _idOrg; set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } } }

        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        /// <summary>
        /// ChosenCaption and ChosenColor carry any string, including null, with no format check.
        /// </summary>
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }


    }

    /// <summary>
    /// sys_user_groups, 系统的用户组定义：分为只读用户，只能报表，只能查看单据，普通用户，管理员
    /// </summary>
    public class JalmeBex_T_UserGroup : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// JalmeBex_T_UserGroup has the same shape as JalmeBex_T_UserFunction: a caller-supplied
        /// Guid Id, Code, Name, Note and the shop, branch and org ids.
        /// </summary>
        public Guid Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _code;
        public string Code { get => _code; set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); } } }

        private string _name;
        public string Name { get => _name; set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } } }

        private string _note;
        /// <summary>
        /// Note accepts any string, and null is passed on to SetProperty, unlike the nullable Guid
        /// properties that follow.
        /// </summary>
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        private Guid? _idShop = null;
        public Guid? IdShop { get => _idShop; set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); } } }

        private Guid? _idBranch = null;
        public Guid? IdBranch { get => _idBranch; set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } } }

        private Guid? _idOrg = null;
        /// <summary>
        /// IdOrg starts null, and the HasValue check keeps a null assignment from clearing it once
        /// it has been set.
        /// </summary>
        public Guid? IdOrg { get => _idOrg; set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } } }

        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Same rule as the other classes: it starts false and null is ignored.
        /// </summary>
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }


    }

    /// <summary>
    /// m_vendors 供应商
    /// </summary>
    public class JalmeBex_T_Vendor : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// JalmeBex_T_Vendor adds Phone to the common Code, Name and Note fields. Its Id is also a
        /// caller-supplied Guid.
        /// </summary>
        public Guid Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _code;
        public string Code { get => _code; set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); } } }

        private string _name;
        public string Name { get => _name; set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } } }

        private string _phone;
        /// <summary>
        /// Phone is a plain string with no format check. Any text, including null, is stored
        /// through SetProperty.
        /// </summary>
        public string Phone { get => _phone; set { if (SetProperty(ref _phone, value)) { RaisePropertyChanged(nameof(Phone)); } } }

        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        private Guid? _idShop = null;
        public Guid? IdShop { get => _idShop; set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); } } }

        private Guid? _idBranch = null;
        public Guid? IdBranch { get => _idBranch; set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } } }

        private Guid? _idOrg = null;
        /// <summary>
        /// IdOrg follows the shared null-dropping rule, so a vendor's org link can be changed but
        /// not removed through this property.
        /// </summary>
        public Guid? IdOrg { get => _idOrg; set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } } }

        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Starts as false and never becomes null through the setter.
        /// </summary>
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }

    }

    /// <summary>
    /// m_warehouse 店铺
    /// </summary>
    public class JalmeBex_T_Warehouse : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// JalmeBex_T_Warehouse has the same fields as JalmeBex_T_UserGroup: a caller-supplied Guid
        /// Id, Code, Name, Note and the shop, branch and org ids.
        /// </summary>
        public Guid Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _code;
        public string Code { get => _code; set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); } } }

        private string _name;
        public string Name { get => _name; set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } } }

        private string _note;
        /// <summary>
        /// Note is unchecked. Null and empty strings are stored as given.
        /// </summary>
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        private Guid? _idShop = null;
        public Guid? IdShop { get => _idShop; set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); } } }

        private Guid? _idBranch = null;
        public Guid? IdBranch { get => _idBranch; set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } } }

        private Guid? _idOrg = null;
        /// <summary>
        /// The three scope ids on this class start null, and each keeps its last non-null value
        /// when null is assigned.
        /// </summary>
        public Guid? IdOrg { get => _idOrg; set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } } }

        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Same IsDisplayExtra rule as every class in both model files: it starts false and null
        /// assignments are dropped.
        /// </summary>
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }

    }


}
