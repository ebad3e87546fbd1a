/*
 * Holds one maintenance-work record as a bindable object: keys for product, phase, person and
 * customer, the codes, names and contact text beside them, three dates each paired with a string
 * field, a done flag, a note, shop, branch and organisation keys, and display fields. Every setter
 * passes its field to SetProperty and calls RaisePropertyChanged with the property name only when
 * that returns true. Keys and the text beside them are independent fields; setting IdCustomer, for
 * example, changes no name or address. No property reads another, so any order of assignment gives
 * the same object.
 */
using System;
namespace sApp.Models
{
    /// <summary>
    /// Derives from Mvvm.BindableBase for SetProperty and RaisePropertyChanged. It holds no
    /// collections and no reference to phase or step objects, only their keys.
    /// </summary>
    public class JalmeBex_T_MaintainWork : Mvvm.BindableBase
    {
        #region -------------------------------New Block - Var-----------------------------
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }
        private Guid? _idproduct;
        public Guid? IdProduct
        {
            get { return _idproduct; }
            set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged("IdProduct"); }
        }
        /// <summary>
        /// Key of the phase. MaintainPhaseCode and MaintainPhaseName are separate strings and must
        /// be set alongside it if they are to agree.
        /// </summary>
        private Guid? _idmaintainphase;
        public Guid? IdMaintainPhase
        {
            get { return _idmaintainphase; }
            set { if (SetProperty(ref _idmaintainphase, value)) RaisePropertyChanged("IdMaintainPhase"); }
        }
        private Guid? _idmaintainperson;
        public Guid? IdMaintainPerson
        {
            get { return _idmaintainperson; }
            set { if (SetProperty(ref _idmaintainperson, value)) RaisePropertyChanged("IdMaintainPerson"); }
        }
        /// <summary>
        /// Customer key. CustomerCode, CustomerName, CustomerAddress and the contact fields are not
        /// filled from it here.
        /// </summary>
        private Guid? _idcustomer;
        public Guid? IdCustomer
        {
            get { return _idcustomer; }
            set { if (SetProperty(ref _idcustomer, value)) RaisePropertyChanged("IdCustomer"); }
        }
        private string _productcode;
        public string ProductCode
        {
            get { return _productcode; }
            set { if (SetProperty(ref _productcode, value)) RaisePropertyChanged("ProductCode"); }
        }
        private string _productname;
        public string ProductName
        {
            get { return _productname; }
            set { if (SetProperty(ref _productname, value)) RaisePropertyChanged("ProductName"); }
        }
        private string _tag;
        public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) RaisePropertyChanged("Tag"); }
        }
        private string _customercode;
        public string CustomerCode
        {
            get { return _customercode; }
            set { if (SetProperty(ref _customercode, value)) RaisePropertyChanged("CustomerCode"); }
        }
        private string _customername;
        public string CustomerName
        {
            get { return _customername; }
            set { if (SetProperty(ref _customername, value)) RaisePropertyChanged("CustomerName"); }
        }
        private string _customeraddress;
        public string CustomerAddress
        {
            get { return _customeraddress; }
            set { if (SetProperty(ref _customeraddress, value)) RaisePropertyChanged("CustomerAddress"); }
        }
        /// <summary>
        /// This is the class's only contact name and phone pair.
        /// </summary>
        private string _contactnamea;
        public string ContactNameA
        {
            get { return _contactnamea; }
            set { if (SetProperty(ref _contactnamea, value)) RaisePropertyChanged("ContactNameA"); }
        }
        /// <summary>
        /// Kept as a string, so leading zeros and symbols survive; no format is checked.
        /// </summary>
        private string _contactphonea;
        public string ContactPhoneA
        {
            get { return _contactphonea; }
            set { if (SetProperty(ref _contactphonea, value)) RaisePropertyChanged("ContactPhoneA"); }
        }
        private string _mainitainphasecode;
        public string MaintainPhaseCode
        {
            get { return _mainitainphasecode; }
            set { if (SetProperty(ref _mainitainphasecode, value)) RaisePropertyChanged("MaintainPhaseCode"); }
        }
        private string _maintainphasename;
        public string MaintainPhaseName
        {
            get { return _maintainphasename; }
            set { if (SetProperty(ref _maintainphasename, value)) RaisePropertyChanged("MaintainPhaseName"); }
        }
        private string _maintainpersoncode;
        public string MaintainPersonCode
        {
            get { return _maintainpersoncode; }
            set { if (SetProperty(ref _maintainpersoncode, value)) RaisePropertyChanged("MaintainPersonCode"); }
        }
        private string _maintainpersonname;
        public string MaintainPersonName
        {
            get { return _maintainpersonname; }
            set { if (SetProperty(ref _maintainpersonname, value)) RaisePropertyChanged("MaintainPersonName"); }
        }
        /// <summary>
        /// Nullable date. Its text twin CreationDateEx is a separate field that this setter does
        /// not update, so the two can disagree until both are set.
        /// </summary>
        private DateTime? _creationdate;
        public DateTime? CreationDate
        {
            get { return _creationdate; }
            set { if (SetProperty(ref _creationdate, value)) RaisePropertyChanged("CreationDate"); }
        }
        /// <summary>
        /// Plain string; nothing here formats it from CreationDate.
        /// </summary>
        private string _creationdateex;
        public string CreationDateEx
        {
            get { return _creationdateex; }
            set { if (SetProperty(ref _creationdateex, value)) RaisePropertyChanged("CreationDateEx"); }
        }
        /// <summary>
        /// Same pairing as CreationDate: MaintainDateEx is not derived from this value.
        /// </summary>
        private DateTime? _maintaindate;
        public DateTime? MaintainDate
        {
            get { return _maintaindate; }
            set { if (SetProperty(ref _maintaindate, value)) RaisePropertyChanged("MaintainDate"); }
        }
        private string _maintaindateex;
        public string MaintainDateEx
        {
            get { return _maintaindateex; }
            set { if (SetProperty(ref _maintaindateex, value)) RaisePropertyChanged("MaintainDateEx"); }
        }
        /// <summary>
        /// FinishDate and FinishDateEx are likewise set independently, and setting FinishDate does
        /// not change IsDone.
        /// </summary>
        private DateTime? _finishdate;
        public DateTime? FinishDate
        {
            get { return _finishdate; }
            set { if (SetProperty(ref _finishdate, value)) RaisePropertyChanged("FinishDate"); }
        }
        private string _finishdateex;
        public string FinishDateEx
        {
            get { return _finishdateex; }
            set { if (SetProperty(ref _finishdateex, value)) RaisePropertyChanged("FinishDateEx"); }
        }
        /// <summary>
        /// No initializer, so IsDone starts null here, not false as in the step models. Code that
        /// treats null as not done must check HasValue or compare with true.
        /// </summary>
        private bool? _isdone;
        public bool? IsDone
        {
            get { return _isdone; }
            set { if (SetProperty(ref _isdone, value)) RaisePropertyChanged("IsDone"); }
        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // Null is ignored, so a shop key once set cannot be cleared through this setter.
            set { if (value != null) if (SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); }
        }

        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value != null) if (SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); }
        }


        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                // Same guard as IdShop and IdBranch: null leaves IdOrg unchanged and raises
                // nothing.
                if (value != null)
                    if (SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg");
            }
        }

        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                    RaisePropertyChanged("ChosenCaption");
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                    RaisePropertyChanged("ChosenColor");
            }
        }

        /// <summary>
        /// Starts false and rejects null, so it is always true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value != null) if (SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
        }

        /// <summary>
        /// A string with no link to any of the dates; the getter only returns the field.
        /// </summary>
        private string _groupdateex;
        public string GroupDateEx
        {
            get
            {
                return _groupdateex;
            }
            set { if (SetProperty(ref _groupdateex, value)) RaisePropertyChanged("GroupDateEx"); }
        }




        #endregion


        /// <summary>
        /// All fields start null except IsDisplayExtra, which is false.
        /// </summary>
        public JalmeBex_T_MaintainWork() { }
    }
}
