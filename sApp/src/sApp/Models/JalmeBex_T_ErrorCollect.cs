/*
 * Holds one bindable record of a collected product error: which error, who collected it and when,
 * the product kind, model and product, the customer and contact, serial and manufacture details,
 * quantity, cost, root cause, an image name and an assignment flag. Each setter passes the value
 * to SetProperty from BindableBase and raises a notification with the property's name only when
 * that call returns true. Identifiers sit beside the code and name strings for the same item, and
 * no setter links them, so changing an identifier leaves its code and name as they were. IdShop,
 * IdBranch, IdOrg and IsDisplayExtra ignore null; the other nullable properties accept it.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_ErrorCollect : BindableBase
    {
        private Guid _id;
        private Guid? _idproducterror;
        private Guid? _idcollectperson;
        private string _tag;
        private string _producterrorcode;
        private string _producterrorname;
        private string _collectpersoncode;
        private string _collectpersonname;
        /// <summary>
        /// Initialized from the local clock when each instance is constructed, so a new record
        /// carries its creation time until CollectDate is set, and it is not refreshed later. For
        /// example, an object built at 09:15 still holds 09:15 an hour later.
        /// </summary>
        private DateTime? _collectdate = DateTime.Now;
        /// <summary>
        /// A separate string that is not computed from _collectdate; each is set on its own.
        /// </summary>
        private string _collectdateex;
        private string _rootcause;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _chosenCaption;
        private string _chosenColor;
        private string _productkindcode;
        private string _productkindname;
        private string _productmodelcode;
        private string _productmodelname;
        private string _productcode;
        private string _productname;
        private string _customercode;
        private string _customername;
        private Guid? _idproductkind;
        private Guid? _idproductmodel;
        private Guid? _idproduct;
        private Guid? _idcustomer;
        /// <summary>
        /// New instances start with this image name instead of null, until ErrorImageURI is
        /// assigned.
        /// </summary>
        private string _errorimageuri = "nopicture.png";
        private string _serialnumber;
        private string _manufacturecode;
        private string _manufacturename;
        /// <summary>
        /// Nullable long, so null and 0 are distinct stored values.
        /// </summary>
        private long? _quantity;
        private string _contactname;
        private string _contactphone;
        private string _contactnamea;
        private string _contactphonea;
        private string _customeraddress;
        /// <summary>
        /// Cost is a string in this class, while the customer model stores Cost as double?, so
        /// moving a value between the two needs a conversion.
        /// </summary>
        private string _cost;
        /// <summary>
        /// Has no initializer, so the flag starts null, unlike _isDisplayExtra, which starts false.
        /// </summary>
        private bool? _isasigned;
        /// <summary>
        /// Starts false; because the setter drops null, it holds only true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public Guid Id
        {
            get => _id;
            set
            {
                // The notification fires only when SetProperty returns true; reassigning the same
                // Id does nothing further.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        public Guid? IdProductError
        {
            get => _idproducterror;
            set
            {
                // Changing the error identifier does not update ProductErrorCode or
                // ProductErrorName; those are assigned separately.
                if (SetProperty(ref _idproducterror, value))
                {
                    RaisePropertyChanged("IdProductError");
                }
            }
        }
        public Guid? IdCollectPerson
        {
            get => _idcollectperson;
            set
            {
                // Accepts null; CollectPersonCode and CollectPersonName are not touched when this
                // identifier changes.
                if (SetProperty(ref _idcollectperson, value))
                {
                    RaisePropertyChanged("IdCollectPerson");
                }
            }
        }
        public Guid? IdProductKind
        {
            get => _idproductkind;
            set
            {
                // Accepts null and does not update ProductKindCode or ProductKindName.
                if (SetProperty(ref _idproductkind, value))
                {
                    RaisePropertyChanged("IdProductKind");
                }
            }
        }
        public Guid? IdProductModel
        {
            get => _idproductmodel;
            set
            {
                // Accepts null; ProductModelCode and ProductModelName stay as they were.
                if (SetProperty(ref _idproductmodel, value))
                {
                    RaisePropertyChanged("IdProductModel");
                }
            }
        }
        public Guid? IdProduct
        {
            get => _idproduct;
            set
            {
                // Accepts null; ProductCode and ProductName are set separately.
                if (SetProperty(ref _idproduct, value))
                {
                    RaisePropertyChanged("IdProduct");
                }
            }
        }
        public Guid? IdCustomer
        {
            get => _idcustomer;
            set
            {
                // Accepts null; CustomerCode, CustomerName and CustomerAddress are not refreshed
                // from this identifier.
                if (SetProperty(ref _idcustomer, value))
                {
                    RaisePropertyChanged("IdCustomer");
                }
            }
        }
        public string Tag
        {
            get => _tag;
            set
            {
                if (SetProperty(ref _tag, value))
                {
                    RaisePropertyChanged("Tag");
                }
            }
        }
        public string SerialNumber
        {
            get => _serialnumber;
            set
            {
                // Stored as the string given; no format check is applied.
                if (SetProperty(ref _serialnumber, value))
                {
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }
        public string ProductKindCode
        {
            get => _productkindcode;
            set
            {
                if (SetProperty(ref _productkindcode, value))
                {
                    RaisePropertyChanged("ProductKindCode");
                }
            }
        }
        public string ProductKindName
        {
            get => _productkindname;
            set
            {
                if (SetProperty(ref _productkindname, value))
                {
                    RaisePropertyChanged("ProductKindName");
                }
            }
        }
        public string ProductModelCode
        {
            get => _productmodelcode;
            set
            {
                if (SetProperty(ref _productmodelcode, value))
                {
                    RaisePropertyChanged("ProductModelCode");
                }
            }
        }
        public string ProductModelName
        {
            get => _productmodelname;
            set
            {
                if (SetProperty(ref _productmodelname, value))
                {
                    RaisePropertyChanged("ProductModelName");
                }
            }
        }
        public string ProductCode
        {
            get => _productcode;
            set
            {
                if (SetProperty(ref _productcode, value))
                {
                    RaisePropertyChanged("ProductCode");
                }
            }
        }
        public string ProductName
        {
            get => _productname;
            set
            {
                if (SetProperty(ref _productname, value))
                {
                    RaisePropertyChanged("ProductName");
                }
            }
        }
        public string ManufactureCode
        {
            get => _manufacturecode;
            set
            {
                if (SetProperty(ref _manufacturecode, value))
                {
                    RaisePropertyChanged("ManufactureCode");
                }
            }
        }
        public string ManufactureName
        {
            get => _manufacturename;
            set
            {
                if (SetProperty(ref _manufacturename, value))
                {
                    RaisePropertyChanged("ManufactureName");
                }
            }
        }
        public string CustomerCode
        {
            get => _customercode;
            set
            {
                if (SetProperty(ref _customercode, value))
                {
                    RaisePropertyChanged("CustomerCode");
                }
            }
        }
        public string CustomerName
        {
            get => _customername;
            set
            {
                if (SetProperty(ref _customername, value))
                {
                    RaisePropertyChanged("CustomerName");
                }
            }
        }
        public string CustomerAddress
        {
            get => _customeraddress;
            set
            {
                if (SetProperty(ref _customeraddress, value))
                {
                    RaisePropertyChanged("CustomerAddress");
                }
            }
        }
        public string Cost
        {
            get => _cost;
            set
            {
                // Any text is accepted; no numeric parsing happens here.
                if (SetProperty(ref _cost, value))
                {
                    RaisePropertyChanged("Cost");
                }
            }
        }
        public string ContactNameA
        {
            get => _contactnamea;
            set
            {
                if (SetProperty(ref _contactnamea, value))
                {
                    RaisePropertyChanged("ContactNameA");
                }
            }
        }
        public string ContactPhoneA
        {
            get => _contactphonea;
            set
            {
                if (SetProperty(ref _contactphonea, value))
                {
                    RaisePropertyChanged("ContactPhoneA");
                }
            }
        }

        public string ProductErrorCode
        {
            get => _producterrorcode;
            set
            {
                if (SetProperty(ref _producterrorcode, value))
                {
                    RaisePropertyChanged("ProductErrorCode");
                }
            }
        }
        public string ProductErrorName
        {
            get => _producterrorname;
            set
            {
                if (SetProperty(ref _producterrorname, value))
                {
                    RaisePropertyChanged("ProductErrorName");
                }
            }
        }
        public string CollectPersonCode
        {
            get => _collectpersoncode;
            set
            {
                if (SetProperty(ref _collectpersoncode, value))
                {
                    RaisePropertyChanged("CollectPersonCode");
                }
            }
        }
        public string CollectPersonName
        {
            get => _collectpersonname;
            set
            {
                if (SetProperty(ref _collectpersonname, value))
                {
                    RaisePropertyChanged("CollectPersonName");
                }
            }
        }
        public DateTime? CollectDate
        {
            get => _collectdate;
            set
            {
                // Null is accepted and replaces the construction-time default; CollectDateEx is
                // not changed.
                if (SetProperty(ref _collectdate, value))
                {
                    RaisePropertyChanged("CollectDate");
                }
            }
        }
        public string CollectDateEx
        {
            get => _collectdateex;
            set
            {
                // Setting this string does not change CollectDate, and changing CollectDate does
                // not update it.
                if (SetProperty(ref _collectdateex, value))
                {
                    RaisePropertyChanged("CollectDateEx");
                }
            }
        }
        public string RootCause
        {
            get => _rootcause;
            set
            {
                if (SetProperty(ref _rootcause, value))
                {
                    RaisePropertyChanged("RootCause");
                }
            }
        }
        public string ErrorImageURI
        {
            get => _errorimageuri;
            set
            {
                // Assigning null replaces the "nopicture.png" default, and nothing here restores
                // it.
                if (SetProperty(ref _errorimageuri, value))
                {
                    RaisePropertyChanged("ErrorImageURI");
                }
            }
        }
        public long? Quantity
        {
            get => _quantity;
            set
            {
                // Accepts any long, including zero, negative numbers and null; no range check
                // happens here.
                if (SetProperty(ref _quantity, value))
                {
                    RaisePropertyChanged("Quantity");
                }
            }
        }
        public bool? IsAsigned
        {
            get => _isasigned;
            set
            {
                // Accepts null, so the flag can be true, false or null, and it starts as null.
                if (SetProperty(ref _isasigned, value))
                {
                    RaisePropertyChanged("IsAsigned");
                }
            }
        }
        public string Note
        {
            get => _note;
            set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged("Note");
                }
            }
        }
        public Guid? IdShop
        {
            get => _idShop;
            set
            {
                // The null check short-circuits, so SetProperty is skipped for null: a held shop
                // Guid stays in place and no notification fires.
                if (value != null && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                }
            }
        }
        public Guid? IdBranch
        {
            get => _idBranch;
            set
            {
                // Same guard as IdShop: null is ignored and the branch identifier is kept.
                if (value != null && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                }
            }
        }
        public Guid? IdOrg
        {
            get => _idOrg;
            set
            {
                // Same guard as IdShop: the organization identifier can be replaced but never
                // cleared through this setter.
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }
        public string ChosenCaption
        {
            get => _chosenCaption;
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        public string ChosenColor
        {
            get => _chosenColor;
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                // Null is dropped before SetProperty. For example, after IsDisplayExtra = true,
                // assigning null leaves true in place.
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
