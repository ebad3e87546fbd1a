/*
 * Holds the data models for tags, tag assignments, top-sale rows and units, each built on
 * BindableBase so that they can be bound to Xamarin.Forms views. Properties written with an
 * explicit backing field pass that field by reference to SetProperty. When SetProperty returns
 * true, the setter then calls RaisePropertyChanged with the property's own name. Auto-properties
 * skip this step entirely, so views bound to them never hear about later changes. Dates are stored
 * twice, once as a DateTime and once as an "Ex" text. The two are kept in separate fields, and
 * nothing here derives one from the other.
 */
using sApp.Mvvm;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace sApp.Models
{
    //MODEL
    public class JalmeBex_T_Tag : BindableBase
    {
        #region VARIABLES
        /// <summary>
        /// This initializer runs when each instance is constructed, so a new tag reports the local
        /// time of its creation as TagAsignDate rather than null until something assigns it.
        /// </summary>
        private DateTime? _tagasign = DateTime.Now;
        /// <summary>
        /// ImageURI starts as this file name, so a tag with no image assigned still gives a bound
        /// image a non-null value.
        /// </summary>
        private string _imageuri = "nopicture.png";
        private string _chosencaption;
        private string _chosencolor;
        /// <summary>
        /// Starts as null. The IsDisplayExtra setter drops null, so once a bool has been stored
        /// this field can never go back to null.
        /// </summary>
        private bool? _isdisplayExtra;
        /// <summary>
        /// IsWorking starts as true for every new tag and stays true until it is set otherwise.
        /// </summary>
        private bool? __isworking = true;
        private string _tag;
        private string _serialnumber;
        private string _productcode;
        private string _productname;
        private string _productkindcode;
        private string _productkindname;
        private string _productmodelcode;
        private string _productmodelname;
        private string _unitcode;
        private string _unitname;
        private string _customercode;
        private string _customername;
        /// <summary>
        /// This is the text form of the assignment date. It is a separate field from _tagasign, and
        /// no code here computes it from that date.
        /// </summary>
        private string _tagasignex;
        private string _manufacturecode;
        private string _manufacturename;
        private string _customeraddress;
        private bool? _isoutput;
        private string _tagasignpersoncode;
        private string _tagasignpersonname;
        private string _productownercode;
        private string _productownername;
        private string _warehousecode;
        private string _warehousename;
        private double? _quantity;
        private long? _currentstatus;
        private DateTime? _inputdate;
        private string _inputdateex;
        private DateTime? _lenddate;
        private string _lenddateex;
        private DateTime? _getbackdate;
        private string _getbackdateex;
        private string _borrowpurpose;
        private string _borrowpurposename;
        private Guid? _idcustomer;
        private Guid? _idborrowpurpose;
        /// <summary>
        /// Backs WarrantyEndDate, not a property named after this field. It is separate from the
        /// OrgWarranty start/end fields further down.
        /// </summary>
        private DateTime? _warrantydate;
        private string _warrantydateex;
        private DateTime? _saledate;
        private string _saledateex;
        private Guid? _idproductsetupperson;
        private string _productsetuppersoncode;
        private string _productsetuppersonname;
        private DateTime? _lastmaintaindate;
        private string _lastmaintaindateex;
        private long? _maintaincircle;
        private Guid? _idlastmaintainphase;
        private string lastmaintainphasename;
        private DateTime? _orgwarrantystartdate;
        private string _orgwarrantystartdateex;
        private DateTime? _orgwarrantyenddate;
        private string _orgwarrantyenddateex;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Id and the Id* properties up to IdUnit are auto-properties, so they raise no change
        /// notification. A view bound to them shows the value it first read, even if the value
        /// changes afterwards.
        /// </summary>
        public Guid Id { get; set; }
        public Guid? IdProductOwner { get; set; }
        public Guid? IdProductSubOwner { get; set; }
        public Guid? IdWarehouse { get; set; }
        public Guid? IdTagAsignPerson { get; set; }
        public Guid? IdProductKind { get; set; }
        public Guid? IdProductModel { get; set; }
        public Guid? IdManufacture { get; set; }
        public Guid? IdProduct { get; set; }
        public Guid? IdUnit { get; set; }
        /// <summary>
        /// Each setter of this form stores the value through SetProperty. Only when SetProperty
        /// returns true does the setter raise RaisePropertyChanged, and nameof ties the raised name
        /// to the property.
        /// </summary>
        public Guid? IdProductSetupPerson { get { return _idproductsetupperson; } set { if (SetProperty(ref _idproductsetupperson, value)) { RaisePropertyChanged(nameof(IdProductSetupPerson)); } } }
        public Guid? IdCustomer { get { return _idcustomer; } set { if (SetProperty(ref _idcustomer, value)) { RaisePropertyChanged(nameof(IdCustomer)); } } }
        public Guid? IdBorrowPurpose { get { return _idborrowpurpose; } set { if (SetProperty(ref _idborrowpurpose, value)) { RaisePropertyChanged(nameof(IdBorrowPurpose)); } } }
        public string Tag { get { return _tag; } set { if (SetProperty(ref _tag, value)) { RaisePropertyChanged(nameof(Tag)); } } }
        public bool? IsWorking { get { return __isworking; } set { if (SetProperty(ref __isworking, value)) { RaisePropertyChanged(nameof(IsWorking)); } } }

        /// <summary>
        /// TagAsignDate and TagAsignDateEx have independent setters. Assigning the date leaves the
        /// text untouched, so callers must set both to keep a view showing the date and its text
        /// consistent. The same holds for every Date/DateEx pair below.
        /// </summary>
        public DateTime? TagAsignDate { get { return _tagasign; } set { if (SetProperty(ref _tagasign, value)) { RaisePropertyChanged(nameof(TagAsignDate)); } } }
        public string TagAsignDateEx { get { return _tagasignex; } set { if (SetProperty(ref _tagasignex, value)) { RaisePropertyChanged(nameof(TagAsignDateEx)); } } }

        public DateTime? InputDate { get { return _inputdate; } set { if (SetProperty(ref _inputdate, value)) { RaisePropertyChanged(nameof(InputDate)); } } }
        public string InputDateEx { get { return _inputdateex; } set { if (SetProperty(ref _inputdateex, value)) { RaisePropertyChanged(nameof(InputDateEx)); } } }

        public DateTime? SaleDate { get { return _saledate; } set { if (SetProperty(ref _saledate, value)) { RaisePropertyChanged(nameof(SaleDate)); } } }
        public string SaleDateEx { get { return _saledateex; } set { if (SetProperty(ref _saledateex, value)) { RaisePropertyChanged(nameof(SaleDateEx)); } } }


        public DateTime? LendDate { get { return _lenddate; } set { if (SetProperty(ref _lenddate, value)) { RaisePropertyChanged(nameof(LendDate)); } } }
        public string LendDateEx { get { return _lenddateex; } set { if (SetProperty(ref _lenddateex, value)) { RaisePropertyChanged(nameof(LendDateEx)); } } }

        public DateTime? GetBackDate { get { return _getbackdate; } set { if (SetProperty(ref _getbackdate, value)) { RaisePropertyChanged(nameof(GetBackDate)); } } }
        public string GetBackDateEx { get { return _getbackdateex; } set { if (SetProperty(ref _getbackdateex, value)) { RaisePropertyChanged(nameof(GetBackDateEx)); } } }


        /// <summary>
        /// The OrgWarranty start/end pairs are stored apart from WarrantyEndDate. Writing one pair
        /// does not change the other.
        /// </summary>
        public DateTime? OrgWarrantyStartDate { get { return _orgwarrantystartdate; } set { if (SetProperty(ref _orgwarrantystartdate, value)) { RaisePropertyChanged(nameof(OrgWarrantyStartDate)); } } }
        public string OrgWarrantyStartDateEx { get { return _orgwarrantystartdateex; } set { if (SetProperty(ref _orgwarrantystartdateex, value)) { RaisePropertyChanged(nameof(OrgWarrantyStartDateEx)); } } }

        public DateTime? OrgWarrantyEndDate { get { return _orgwarrantyenddate; } set { if (SetProperty(ref _orgwarrantyenddate, value)) { RaisePropertyChanged(nameof(OrgWarrantyEndDate)); } } }
        public string OrgWarrantyEndDateEx { get { return _orgwarrantyenddateex; } set { if (SetProperty(ref _orgwarrantyenddateex, value)) { RaisePropertyChanged(nameof(OrgWarrantyEndDateEx)); } } }
        
        /// <summary>
        /// Backed by _warrantydate, and its text form by _warrantydateex. The property name and the
        /// field name differ, but the two refer to the same value.
        /// </summary>
        public DateTime? WarrantyEndDate { get { return _warrantydate; } set { if (SetProperty(ref _warrantydate, value)) { RaisePropertyChanged(nameof(WarrantyEndDate)); } } }
        public string WarrantyEndDateEx { get { return _warrantydateex; } set { if (SetProperty(ref _warrantydateex, value)) { RaisePropertyChanged(nameof(WarrantyEndDateEx)); } } }


        /// <summary>
        /// The id and the name of the last maintain phase are separate notifying properties.
        /// Setting the id does not look up or change the name.
        /// </summary>
        public Guid? IdLastMaintainPhase { get { return _idlastmaintainphase; } set { if (SetProperty(ref _idlastmaintainphase, value)) { RaisePropertyChanged(nameof(IdLastMaintainPhase)); } } }
        public string LastMaintainPhaseName { get { return lastmaintainphasename; } set { if (SetProperty(ref lastmaintainphasename, value)) { RaisePropertyChanged(nameof(LastMaintainPhaseName)); } } }

        public DateTime? LastMaintainDate { get { return _lastmaintaindate; } set { if (SetProperty(ref _lastmaintaindate, value)) { RaisePropertyChanged(nameof(LastMaintainDate)); } } }
        public string LastMaintainDateEx { get { return _lastmaintaindateex; } set { if (SetProperty(ref _lastmaintaindateex, value)) { RaisePropertyChanged(nameof(LastMaintainDateEx)); } } }

        public string SerialNumber { get { return _serialnumber; } set { if (SetProperty(ref _serialnumber, value)) { RaisePropertyChanged(nameof(SerialNumber)); } } }
        public string ProductCode { get { return _productcode; } set { if (SetProperty(ref _productcode, value)) { RaisePropertyChanged(nameof(ProductCode)); } } }
        public string ProductName { get { return _productname; } set { if (SetProperty(ref _productname, value)) { RaisePropertyChanged(nameof(ProductName)); } } }
        public string ImageURI { get { return _imageuri; } set { if (SetProperty(ref _imageuri, value)) { RaisePropertyChanged(nameof(ImageURI)); } } }
        public string ProductKindCode { get { return _productkindcode; } set { if (SetProperty(ref _productkindcode, value)) { RaisePropertyChanged(nameof(ProductKindCode)); } } }
        public string ProductKindName { get { return _productkindname; } set { if (SetProperty(ref _productkindname, value)) { RaisePropertyChanged(nameof(ProductKindName)); } } }
        public string ProductModelCode { get { return _productmodelcode; } set { if (SetProperty(ref _productmodelcode, value)) { RaisePropertyChanged(nameof(ProductModelCode)); } } }
        public string ProductModelName { get { return _productmodelname; } set { if (SetProperty(ref _productmodelname, value)) { RaisePropertyChanged(nameof(ProductModelName)); } } }
        public string ManufactureCode { get { return _manufacturecode; } set { if (SetProperty(ref _manufacturecode, value)) { RaisePropertyChanged(nameof(ManufactureCode)); } } }
        public string ManufactureName { get { return _manufacturename; } set { if (SetProperty(ref _manufacturename, value)) { RaisePropertyChanged(nameof(ManufactureName)); } } }
        public string WarehouseCode { get { return _warehousecode; } set { if (SetProperty(ref _warehousecode, value)) { RaisePropertyChanged(nameof(WarehouseCode)); } } }
        public string WarehouseName { get { return _warehousename; } set { if (SetProperty(ref _warehousename, value)) { RaisePropertyChanged(nameof(WarehouseName)); } } }
        /// <summary>
        /// The Code property is backed by _borrowpurpose, while the name is kept in
        /// _borrowpurposename.
        /// </summary>
        public string BorrowPurposeCode { get { return _borrowpurpose; } set { if (SetProperty(ref _borrowpurpose, value)) { RaisePropertyChanged(nameof(BorrowPurposeCode)); } } }
        public string BorrowPurposeName { get { return _borrowpurposename; } set { if (SetProperty(ref _borrowpurposename, value)) { RaisePropertyChanged(nameof(BorrowPurposeName)); } } }
        public string UnitCode { get { return _unitcode; } set { if (SetProperty(ref _unitcode, value)) { RaisePropertyChanged(nameof(UnitCode)); } } }
        public string UnitName { get { return _unitname; } set { if (SetProperty(ref _unitname, value)) { RaisePropertyChanged(nameof(UnitName)); } } }
        public string ProductOwnerCode { get { return _productownercode; } set { if (SetProperty(ref _productownercode, value)) { RaisePropertyChanged(nameof(ProductOwnerCode)); } } }
        public string ProductOwnerName { get { return _productownername; } set { if (SetProperty(ref _productownername, value)) { RaisePropertyChanged(nameof(ProductOwnerName)); } } }
        public string CustomerCode { get { return _customercode; } set { if (SetProperty(ref _customercode, value)) { RaisePropertyChanged(nameof(CustomerCode)); } } }
        public string CustomerName { get { return _customername; } set { if (SetProperty(ref _customername, value)) { RaisePropertyChanged(nameof(CustomerName)); } } }
        public string TagAsignPersonCode { get { return _tagasignpersoncode; } set { if (SetProperty(ref _tagasignpersoncode, value)) { RaisePropertyChanged(nameof(TagAsignPersonCode)); } } }
        public string TagAsignPersonName { get { return _tagasignpersonname; } set { if (SetProperty(ref _tagasignpersonname, value)) { RaisePropertyChanged(nameof(TagAsignPersonName)); } } }
        /// <summary>
        /// The public name is spelled ProdudctsetupPersonCode, and nameof raises exactly that
        /// spelling. Bindings must therefore use this spelling to receive updates, even though its
        /// backing field is _productsetuppersoncode.
        /// </summary>
        public string ProdudctsetupPersonCode { get { return _productsetuppersoncode; } set { if (SetProperty(ref _productsetuppersoncode, value)) { RaisePropertyChanged(nameof(ProdudctsetupPersonCode)); } } }
        public string ProductSetupPersonName { get { return _productsetuppersonname; } set { if (SetProperty(ref _productsetuppersonname, value)) { RaisePropertyChanged(nameof(ProductSetupPersonName)); } } }
        public string CustomerAddress { get { return _customeraddress; } set { if (SetProperty(ref _customeraddress, value)) { RaisePropertyChanged(nameof(CustomerAddress)); } } }
        /// <summary>
        /// Quantity is a nullable double, so fractional amounts and an unset state (null) can both
        /// be stored.
        /// </summary>
        public double? Quantity { get { return _quantity; } set { if (SetProperty(ref _quantity, value)) { RaisePropertyChanged(nameof(Quantity)); } } }
        public long? CurrentStatus { get { return _currentstatus; } set { if (SetProperty(ref _currentstatus, value)) { RaisePropertyChanged(nameof(CurrentStatus)); } } }
        public bool? IsOutput { get { return _isoutput; } set { if (SetProperty(ref _isoutput, value)) { RaisePropertyChanged(nameof(IsOutput)); } } }
        public long? MaintainCircle { get { return _maintaincircle; } set { if (SetProperty(ref _maintaincircle, value)) { RaisePropertyChanged(nameof(MaintainCircle)); } } }
        /// <summary>
        /// In this class IdShop, IdBranch and IdOrg are plain auto-properties: they accept null and
        /// raise no notification. In JalmeBex_T_Unit the same names notify and ignore null.
        /// </summary>
        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }
        /// <summary>
        /// ChosenCaption, ChosenColor and IsDisplayExtra form a display trio that
        /// JalmeBex_T_TopSale and JalmeBex_T_Unit also carry. None of them is set anywhere in this
        /// class.
        /// </summary>
        public string ChosenCaption { get { return _chosencaption; } set { if (SetProperty(ref _chosencaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        public string ChosenColor { get { return _chosencolor; } set { if (SetProperty(ref _chosencolor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }
        /// <summary>
        /// A null assignment is discarded before SetProperty runs. For example, if the value is
        /// true and null is assigned, it stays true and no notification is raised.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isdisplayExtra; } set { if (value != null) { if (SetProperty(ref _isdisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } } }
        #endregion
    }
    /// <summary>
    /// Header of a tag assignment. It inherits BindableBase, but every property is an
    /// auto-property, so none of them raise change notifications.
    /// </summary>
    public class JalmeBex_T_TagAsign : BindableBase
    {
        public Guid Id { get; set; }
        public Guid? IdProductOwner { get; set; }

        public string AsignNo { get; set; }
        /// <summary>
        /// CreationDate and AsignDate are non-nullable, so an unassigned instance holds
        /// DateTime.MinValue rather than null. Their Ex text forms are set independently.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public string CreationDateEx { get; set; }
        public DateTime AsignDate { get; set; }
        public string AsignDateEx { get; set; }
        /// <summary>
        /// IsFinished appears only on this T_ form. The V_ form below has no such field.
        /// </summary>
        public bool? IsFinished { get; set; }

        public Guid? IdAsignPerson { get; set; }

        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }
    }
    /// <summary>
    /// Same shape as JalmeBex_T_TagAsign without IsFinished. All of its properties are
    /// auto-properties and raise no notifications.
    /// </summary>
    public class JalmeBex_V_TagAsign : BindableBase
    {
        public Guid Id { get; set; }
        public Guid? IdProductOwner { get; set; }
        public string AsignNo { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreationDateEx { get; set; }
        public DateTime AsignDate { get; set; }
        public string AsignDateEx { get; set; }

        public Guid? IdAsignPerson { get; set; }

        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }
    }
    /// <summary>
    /// One detail row of a tag assignment, linked to its header through IdTagAsign. TagSeenCount is
    /// the only property that raises change notifications.
    /// </summary>
    public class JalmeBex_T_TagAsignDetail : BindableBase
    {
        #region VARIABLES
        /// <summary>
        /// The seen count is kept as a string. Any counting or comparison must parse it first, and
        /// a null or non-numeric text has to be handled by the caller.
        /// </summary>
        private string _tagSeenCount;
        #endregion

        #region PROPERTIES
        public Guid Id { get; set; }
        public Guid? IdTagAsign { get; set; }
        public Guid? IdProductOwner { get; set; }
        public Guid? IdProductSubOwner { get; set; }
        public Guid? IdProduct { get; set; }
        /// <summary>
        /// CustomerStaffCode and CustomerStaffName exist only on this T_ detail. The V_ detail
        /// below lacks them.
        /// </summary>
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerStaffCode { get; set; }
        public string CustomerStaffName { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// Because this property notifies and the others do not, a view can refresh the count live
        /// while the rest of the row stays as first shown.
        /// </summary>
        public string TagSeenCount { get { return _tagSeenCount; } set { if (SetProperty(ref _tagSeenCount, value)) { RaisePropertyChanged(nameof(TagSeenCount)); } } }
        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }
        #endregion
    }
    /// <summary>
    /// Detail row shaped like JalmeBex_T_TagAsignDetail without the customer staff fields and
    /// without any notifying property.
    /// </summary>
    public class JalmeBex_V_TagAsignDetail : BindableBase
    {
        public Guid Id { get; set; }
        public Guid? IdTagAsign { get; set; }
        public Guid? IdProductOwner { get; set; }
        public Guid? IdProductSubOwner { get; set; }
        public Guid? IdProduct { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Tag { get; set; }
        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }
    }

    /// <summary>
    /// Bundles one assignment header with its detail rows. Both TagAsign and TagAsignDetailList are
    /// null until assigned, so readers must check for null before use.
    /// </summary>
    public class JalmeBex_T_TagAsignList : BindableBase
    {
        public Guid Id { get; set; }
        public JalmeBex_T_TagAsign TagAsign { get; set; }
        /// <summary>
        /// A plain List, so adding or removing rows raises no collection-changed event. A bound
        /// list view sees new rows only if this property's value is replaced and the view reads it
        /// again.
        /// </summary>
        public List<JalmeBex_T_TagAsignDetail> TagAsignDetailList { get; set; }
        public string ReturnCode { get; set; }
    }


    /// <summary>
    /// A top-sale row whose data fields are auto-properties. Only the display trio (ChosenCaption,
    /// ChosenColor, IsDisplayExtra) raises change notifications.
    /// </summary>
    public class JalmeBex_T_TopSale : BindableBase
    {
        #region VARIABLES
        private string _chosenCaption;
        private string _chosenColor;
        private bool? _isDisplayExtra;
        #endregion

        #region PROPERTIES
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ImageURI { get; set; }
        /// <summary>
        /// The price is a nullable long, and its text form PriceOutEx is a separate property that
        /// nothing here fills from it.
        /// </summary>
        public long? PriceOut { get; set; }
        public string PriceOutEx { get; set; }
        /// <summary>
        /// Quantity here is a nullable long, unlike the nullable double Quantity on JalmeBex_T_Tag.
        /// </summary>
        public long? Quantity { get; set; }
        public long? Amount { get; set; }
        
        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }

        /// <summary>
        /// These display properties notify through SetProperty followed by RaisePropertyChanged,
        /// using the same pattern as in JalmeBex_T_Tag.
        /// </summary>
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }
        /// <summary>
        /// null is ignored here too. Because _isDisplayExtra has no initializer, the value is null
        /// only until the first non-null assignment.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null) { if (SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } } }
        #endregion
    }

    /// <summary>
    /// A unit record in which every property has a backing field and raises change notifications,
    /// including Id.
    /// </summary>
    public class JalmeBex_T_Unit : BindableBase
    {
        #region VARIABLES
        private Guid _id;
        private string _code;
        private string _name;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Starts as false, and the setter ignores null, so IsDisplayExtra on a unit is never null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Unlike the Id of the other models, this Id notifies when it changes.
        /// </summary>
        public Guid Id { get { return _id; } set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }
        public string Code { get { return _code; } set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); } } }
        public string Name { get { return _name; } set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); } } }
        public string Note { get { return _note; } set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }
        /// <summary>
        /// IdShop, IdBranch and IdOrg drop null assignments. For example, after IdShop is set to
        /// some Guid, assigning null leaves that Guid in place, so a scope id once set cannot be
        /// cleared through these setters.
        /// </summary>
        public Guid? IdShop { get { return _idShop; } set { if (value != null) { if (SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); } } } }
        public Guid? IdBranch { get { return _idBranch; } set { if (value != null) { if (SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); } } } }
        public Guid? IdOrg { get { return _idOrg; } set { if (value != null) { if (SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); } } } }
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }
        /// <summary>
        /// The same null guard as IdShop. Combined with the false initializer, IsDisplayExtra
        /// always holds true or false.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null) { if (SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } } }
        #endregion
    }
}
