/*
 * Holds one repair record as a flat set of properties: nullable Guid keys with code and name text
 * beside most of them, nullable dates each paired with a separate text copy, counts and free
 * notes. Every setter hands the value to SetProperty with a ref to its backing field, and it calls
 * RaisePropertyChanged with the property's own name only when SetProperty returns true. No member
 * derives a name from its key or a text copy from its date, so whoever fills the object must set
 * both halves of each pair. IdShop, IdBranch, IdOrg and IsDisplayExtra ignore null.
 */
using System;
using SQLite;

/*
 * Entity		: JalmeBex_T_ErrorFix.cs
 * Bảng SQLite	: JalmeBex_T_ErrorFix
 * Mô tả		: Model JalmeBex_T_ErrorFix, các thuộc tính trong class JalmeBex_T_ErrorFix cần trùng với từng cột trong bảng 
*/
namespace elviZo.Models
{
	/// <summary>
	/// There is no constructor, so a new instance gets its starting state only from field
	/// initializers. CollectDate and CollectDateEx come from the clock, ErrorImageURI starts as
	/// "nopicture.png", ChosenColor as "White" and IsDisplayExtra as false. Every other member
	/// starts at its type's default.
	/// </summary>
	public class JalmeBex_T_ErrorFix : BindableBase
	{
		private string _chosenCaption;
		private bool? _isDisplayExtra = false;
		private string _chosenColor = "White";

		/// <summary>
		/// Id is the only key typed as a plain Guid, so it can never hold null; every other key
		/// field is nullable and starts as null until assigned.
		/// </summary>
		private Guid _id;
		private Guid? _iderrorcollect;
		private Guid? _idasignperson;
		private Guid? _idfixperson;
		private long? _idfixstatus;
		private Guid? _idproducterror;
		private Guid? _idcollectperson;
		private Guid? _idproductkind;
		private Guid? _idproductmodel;
		private Guid? _idproduct;
		private Guid? _idcustomer;
		private string _tag;
		private long? _quantity;
		private string _serialnumber;
		/// <summary>
		/// The product kind, model and product code and name strings are stored copies, not
		/// lookups: changing IdProductKind, for example, leaves ProductKindCode and ProductKindName
		/// as they were.
		/// </summary>
		private string _productkindcode;
		private string _productkindname;
		private string _productmodelcode;
		private string _productmodelname;
		private string _productcode;
		private string _productname;
		private string _imageuri;
		private string _customercode;
		private string _customername;
		private string _customeraddress;
		private string _cost;
		private string _contactnamea;
		private string _contactphonea;
		private string _manufacturecode;
		private string _manufacturename;
		private string _producterrorcode;
		private string _producterrorname;
		/// <summary>
		/// The class never computes the text in fields ending in ex. The date ones are filled
		/// separately from their DateTime? properties, and _groupdateex and _warrantyenddateex have
		/// no DateTime? property here at all.
		/// </summary>
		private string _groupdateex;
		private string _rootcause;
		private string _realrootcause;
		private string _fixcontent;
		private string _collectpersoncode;
		private string _collectpersonname;
		private string _asignpersoncode;
		private string _asignpersonname;
		private string _fixpersoncode;
		private string _fixpersonname;
		private string _asigndateex;
		/// <summary>
		/// _startdateex and _finishdateex back StartFixDateEx and FinishFixDateEx; the field names
		/// drop the word Fix, so search by property name when renaming.
		/// </summary>
		private string _startdateex;
		private string _finishdateex;
		private string _closetaskdateex;
		private string _warrantyenddateex;
		/// <summary>
		/// _fixminute and _fixminuteex are independent: assigning FixMinute a value of 90 leaves
		/// FixMinuteEx unchanged.
		/// </summary>
		private long? _fixminute;
		private string _fixminuteex;
		private string _fixstatuscode;
		private string _fixstatusname;
		private string _actionnote;
		/// <summary>
		/// _sussgestion is the backing field of the Suggestion property.
		/// </summary>
		private string _sussgestion;
		private string _note;
		/// <summary>
		/// These three fields change only through setters that skip null, so after a first non-null
		/// assignment they keep a value for the life of the instance.
		/// </summary>
		private Guid? _idShop;
		private Guid? _idBranch;
		private Guid? _idOrg;

        /// <summary>
        /// Every property below follows this shape: SetProperty receives the field by ref and the
        /// new value, and the setter raises the named notification only if SetProperty returns
        /// true. The name is a plain string, so renaming a property without editing the string
        /// still sends the old name.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }

        /// <summary>
        /// Unlike the product, customer, person and error keys, IdErrorCollect has no code or name
        /// text beside it in this class.
        /// </summary>
        public Guid? IdErrorCollect
        {
            get { return _iderrorcollect; }
            set { if (SetProperty(ref _iderrorcollect, value)) RaisePropertyChanged("IdErrorCollect"); }
        }

        /// <summary>
        /// IdAsignPerson, IdFixPerson and IdCollectPerson are three separate keys, each with its
        /// own code and name pair further down; nothing here requires them to match or differ.
        /// </summary>
        public Guid? IdAsignPerson
        {
            get { return _idasignperson; }
            set { if (SetProperty(ref _idasignperson, value)) RaisePropertyChanged("IdAsignPerson"); }
        }

        public Guid? IdFixPerson
        {
            get { return _idfixperson; }
            set { if (SetProperty(ref _idfixperson, value)) RaisePropertyChanged("IdFixPerson"); }
        }

        /// <summary>
        /// The status key is a long to match the Id of JalmeBex_T_FixStatus, unlike the other keys,
        /// which are Guids.
        /// </summary>
        public long? IdFixStatus
        {
            get { return _idfixstatus; }
            set { if (SetProperty(ref _idfixstatus, value)) RaisePropertyChanged("IdFixStatus"); }
        }

        public Guid? IdProductError
        {
            get { return _idproducterror; }
            set { if (SetProperty(ref _idproducterror, value)) RaisePropertyChanged("IdProductError"); }
        }

        public Guid? IdCollectPerson
        {
            get { return _idcollectperson; }
            set { if (SetProperty(ref _idcollectperson, value)) RaisePropertyChanged("IdCollectPerson"); }
        }

        public Guid? IdProductKind
        {
            get { return _idproductkind; }
            set { if (SetProperty(ref _idproductkind, value)) RaisePropertyChanged("IdProductKind"); }
        }
        
        public Guid? IdProductModel
        {
            get { return _idproductmodel; }
            set { if (SetProperty(ref _idproductmodel, value)) RaisePropertyChanged("IdProductModel"); }
        }
        public Guid? IdProduct
        {
            get { return _idproduct; }
            set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged("IdProduct"); }
        }
        public Guid? IdCustomer
        {
            get { return _idcustomer; }
            set { if (SetProperty(ref _idcustomer, value)) RaisePropertyChanged("IdCustomer"); }
        }

		public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) RaisePropertyChanged("Tag"); }
        }

		/// <summary>
		/// Quantity is a nullable long with no range check, so null, zero and negative counts are
		/// all stored as given and remain distinct values.
		/// </summary>
		public long? Quantity
        {
            get { return _quantity; }
            set { if (SetProperty(ref _quantity, value)) RaisePropertyChanged("Quantity"); }
        }

        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged("SerialNumber"); }
        }

        public string ProductKindCode
        {
            get { return _productkindcode; }
            set { if (SetProperty(ref _productkindcode, value)) RaisePropertyChanged("ProductKindCode"); }
        }

        public string ProductKindName
        {
            get { return _productkindname; }
            set { if (SetProperty(ref _productkindname, value)) RaisePropertyChanged("ProductKindName"); }
        }

        public string ProductModelCode
        {
            get { return _productmodelcode; }
            set { if (SetProperty(ref _productmodelcode, value)) RaisePropertyChanged("ProductModelCode"); }
        }

        public string ProductModelName
        {
            get { return _productmodelname; }
            set { if (SetProperty(ref _productmodelname, value)) RaisePropertyChanged("ProductModelName"); }
        }

        public string ProductCode
        {
            get { return _productcode; }
            set { if (SetProperty(ref _productcode, value)) RaisePropertyChanged("ProductCode"); }
        }

        public string ProductName
        {
            get { return _productname; }
            set { if (SetProperty(ref _productname, value)) RaisePropertyChanged("ProductName"); }
        }

        /// <summary>
        /// ImageURI starts as null, unlike ErrorImageURI, which starts as "nopicture.png"; code
        /// reading it must allow for null.
        /// </summary>
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged("ImageURI"); }
        }
        
        public string CustomerCode
        {
            get { return _customercode; }
            set { if (SetProperty(ref _customercode, value)) RaisePropertyChanged("CustomerCode"); }
        }

        public string CustomerName
        {
            get { return _customername; }
            set { if (SetProperty(ref _customername, value)) RaisePropertyChanged("CustomerName"); }
        }

		public string CustomerAddress
        {
            get { return _customeraddress; }
            set { if (SetProperty(ref _customeraddress, value)) RaisePropertyChanged("CustomerAddress"); }
        }

		/// <summary>
		/// Cost is text, so no parsing, rounding or range check happens here; a value such as
		/// "1.500" reaches callers exactly as assigned.
		/// </summary>
		public string Cost
		{
			get { return _cost; }
			set { if (SetProperty(ref _cost, value)) RaisePropertyChanged("Cost"); }
		}

		public string ContactNameA
        {
            get { return _contactnamea; }
            set { if (SetProperty(ref _contactnamea, value)) RaisePropertyChanged("ContactNameA"); }
        }

		public string ContactPhoneA
        {
            get { return _contactphonea; }
            set { if (SetProperty(ref _contactphonea, value)) RaisePropertyChanged("ContactPhoneA"); }
        }

        public string ManufactureCode
        {
            get { return _manufacturecode; }
            set { if (SetProperty(ref _manufacturecode, value)) RaisePropertyChanged("ManufactureCode"); }
        }

        public string ManufactureName
        {
            get { return _manufacturename; }
            set { if (SetProperty(ref _manufacturename, value)) RaisePropertyChanged("ManufactureName"); }
        }

        public string ProductErrorCode
        {
            get { return _producterrorcode; }
            set { if (SetProperty(ref _producterrorcode, value)) RaisePropertyChanged("ProductErrorCode"); }
        }

        public string ProductErrorName
        {
            get { return _producterrorname; }
            set { if (SetProperty(ref _producterrorname, value)) RaisePropertyChanged("ProductErrorName"); }
        }

		public string GroupDateEx
		{
			get { return _groupdateex; }
			set { if (SetProperty(ref _groupdateex, value)) RaisePropertyChanged("GroupDateEx"); }
		}

		/// <summary>
		/// This field is initialised from DateTime.Now, the local clock, once per instance. A
		/// record built without assigning CollectDate reports the moment it was created rather than
		/// null, and clearing it needs an explicit null assignment.
		/// </summary>
		private DateTime? _collectdate = DateTime.Now;
        public DateTime? CollectDate
        {
            get { return _collectdate; }
            set { if (SetProperty(ref _collectdate, value)) RaisePropertyChanged("CollectDate"); }
        }

		/// <summary>
		/// This is a second, separate read of the clock, formatted as day, month, four-digit year,
		/// then 24-hour time: 9:05:07 p.m. on day 3 of April gives "03-04-" then the year and "
		/// 21:05:07". It is not tied to CollectDate, so setting either one leaves the other
		/// unchanged.
		/// </summary>
		private string _collectdateex = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");
        public string CollectDateEx
        {
            get { return _collectdateex; }
            set { if (SetProperty(ref _collectdateex, value)) RaisePropertyChanged("CollectDateEx"); }
        }

		/// <summary>
		/// RootCause and RealRootCause are two independent strings; setting one never touches the
		/// other.
		/// </summary>
		public string RootCause
		{
			get { return _rootcause; }
			set { if (SetProperty(ref _rootcause, value)) RaisePropertyChanged("RootCause"); }
		}

		public string RealRootCause
        {
            get { return _realrootcause; }
            set { if (SetProperty(ref _realrootcause, value)) RaisePropertyChanged("RealRootCause"); }
        }

		/// <summary>
		/// This field starts as the file name "nopicture.png" rather than null. The setter accepts
		/// null and any other text without checking that a file exists.
		/// </summary>
		private string _errorimageuri = "nopicture.png";
		public string ErrorImageURI
		{
			get { return _errorimageuri; }
			set { if (SetProperty(ref _errorimageuri, value)) RaisePropertyChanged("ErrorImageURI"); }
		}
        
        public string FixContent
        {
            get { return _fixcontent; }
            set { if (SetProperty(ref _fixcontent, value)) RaisePropertyChanged("FixContent"); }
        }

        /// <summary>
        /// Each person code and name pair below is set on its own; none is checked against
        /// IdCollectPerson, IdAsignPerson or IdFixPerson.
        /// </summary>
        public string CollectPersonCode
        {
            get { return _collectpersoncode; }
            set { if (SetProperty(ref _collectpersoncode, value)) RaisePropertyChanged("CollectPersonCode"); }
        }

        public string CollectPersonName
        {
            get { return _collectpersonname; }
            set { if (SetProperty(ref _collectpersonname, value)) RaisePropertyChanged("CollectPersonName"); }
        }

        public string AsignPersonCode
        {
            get { return _asignpersoncode; }
            set { if (SetProperty(ref _asignpersoncode, value)) RaisePropertyChanged("AsignPersonCode"); }
        }

        public string AsignPersonName
        {
            get { return _asignpersonname; }
            set { if (SetProperty(ref _asignpersonname, value)) RaisePropertyChanged("AsignPersonName"); }
        }

        public string FixPersonCode
        {
            get { return _fixpersoncode; }
            set { if (SetProperty(ref _fixpersoncode, value)) RaisePropertyChanged("FixPersonCode"); }
        }

        public string FixPersonName
        {
            get { return _fixpersonname; }
            set { if (SetProperty(ref _fixpersonname, value)) RaisePropertyChanged("FixPersonName"); }
        }

		/// <summary>
		/// Unlike _collectdate, _asigndate and the later fix and close dates start as null.
		/// </summary>
		private DateTime? _asigndate;
        public DateTime? AsignDate
        {
            get { return _asigndate; }
            set { if (SetProperty(ref _asigndate, value)) RaisePropertyChanged("AsignDate"); }
        }

        public string AsignDateEx
        {
            get { return _asigndateex; }
            set { if (SetProperty(ref _asigndateex, value)) RaisePropertyChanged("AsignDateEx"); }
        }

        private DateTime? _startfixdate;
        /// <summary>
        /// StartFixDate, FinishFixDate and CloseTaskDate are stored as given with no ordering
        /// checks, so a finish date earlier than the start is accepted.
        /// </summary>
        public DateTime? StartFixDate
        {
            get { return _startfixdate; }
            set { if (SetProperty(ref _startfixdate, value)) RaisePropertyChanged("StartFixDate"); }
        }

        public string StartFixDateEx
        {
            get { return _startdateex; }
            set { if (SetProperty(ref _startdateex, value)) RaisePropertyChanged("StartFixDateEx"); }
        }

        private DateTime? _finishfixdate;
        public DateTime? FinishFixDate
        {
            get { return _finishfixdate; }
            set { if (SetProperty(ref _finishfixdate, value)) RaisePropertyChanged("FinishFixDate"); }
        }

        public string FinishFixDateEx
        {
            get { return _finishdateex; }
            set { if (SetProperty(ref _finishdateex, value)) RaisePropertyChanged("FinishFixDateEx"); }
        }

        private DateTime? _closetaskdate;
        public DateTime? CloseTaskDate
        {
            get { return _closetaskdate; }
            set { if (SetProperty(ref _closetaskdate, value)) RaisePropertyChanged("CloseTaskDate"); }
        }

        public string CloseTaskDateEx
        {
            get { return _closetaskdateex; }
            set { if (SetProperty(ref _closetaskdateex, value)) RaisePropertyChanged("CloseTaskDateEx"); }
        }

		public string WarrantyEndDateEx
        {
            get { return _warrantyenddateex; }
            set { if (SetProperty(ref _warrantyenddateex, value)) RaisePropertyChanged("WarrantyEndDateEx"); }
        }

        /// <summary>
        /// FixMinute is not computed from the fix dates: a repair started at 9:00 and finished at
        /// 10:30 shows 90 only if the caller stores 90.
        /// </summary>
        public long? FixMinute
        {
            get { return _fixminute; }
            set { if (SetProperty(ref _fixminute, value)) RaisePropertyChanged("FixMinute"); }
        }

        public string FixMinuteEx
        {
            get { return _fixminuteex; }
            set { if (SetProperty(ref _fixminuteex, value)) RaisePropertyChanged("FixMinuteEx"); }
        }

        /// <summary>
        /// FixStatusCode and FixStatusName are copied text and are not looked up from IdFixStatus,
        /// so all three must be set together to stay consistent.
        /// </summary>
        public string FixStatusCode
        {
            get { return _fixstatuscode; }
            set { if (SetProperty(ref _fixstatuscode, value)) RaisePropertyChanged("FixStatusCode"); }
        }

        public string FixStatusName
        {
            get { return _fixstatusname; }
            set { if (SetProperty(ref _fixstatusname, value)) RaisePropertyChanged("FixStatusName"); }
        }

        public string ActionNote
        {
            get { return _actionnote; }
            set { if (SetProperty(ref _actionnote, value)) RaisePropertyChanged("ActionNote"); }
        }

        public string Suggestion
        {
            get { return _sussgestion; }
            set { if (SetProperty(ref _sussgestion, value)) RaisePropertyChanged("Suggestion"); }
        }

        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); }
        }

        /// <summary>
        /// The null check runs first, so assigning null skips SetProperty entirely: no notification
        /// is raised and the old value stays. For example, setting a Guid and then null leaves the
        /// Guid in place.
        /// </summary>
        public Guid? IdShop
        {
            get { return _idShop; }
            set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); }
        }
        
        /// <summary>
        /// ChosenCaption has no starting value and accepts null.
        /// </summary>
        public string ChosenCaption
		{
			get { return _chosenCaption; }
			set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); }
        }

		/// <summary>
		/// ChosenColor starts as "White" and, unlike IsDisplayExtra, can be set back to null.
		/// </summary>
		public string ChosenColor
		{
			get { return _chosenColor; }
			set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); }
		}

		/// <summary>
		/// The value starts as false. The null check short-circuits before SetProperty, so
		/// assigning null raises no notification and the value only ever reads false or true.
		/// </summary>
		public bool? IsDisplayExtra
		{
			get { return _isDisplayExtra; }
			set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
		}
	}
}
