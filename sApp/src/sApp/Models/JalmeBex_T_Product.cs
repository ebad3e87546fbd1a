/*
 * Represents one product as a bindable model. It carries identity, classification (material, unit,
 * group, type, kind and model as ids with codes and names), prices, quantities, status, and UI
 * hints such as selection, caption and colour. Setters call SetProperty and raise their own
 * notification only when it returns true. The PriceIn, PriceOutOld, PriceOut and QuantityInStock
 * setters push formatted text into their ...Ex companions through UString.ConvertToVNNumber.
 * QuantityEx runs the other way, parsing text into Quantity with Vietnamese culture rules. The
 * scope-id and flag setters ignore null.
 */
using System;
using sApp.Favorite;
using sApp.Mvvm;

namespace sApp.Models
{
    public class JalmeBex_T_Product : BindableBase
	{
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IdMaterialKind is paired with MaterialKindName only; no material code property exists,
        /// and neither setter updates the other.
        /// </summary>
        public Guid? IdMaterialKind
        {
            get
            {
                return _idmaterialkind;
            }
            set
            {
                if (SetProperty(ref _idmaterialkind, value))
                {
                    RaisePropertyChanged("IdMaterialKind");
                }
            }
        }

        public string Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                if (SetProperty(ref _tag, value))
                {
                    RaisePropertyChanged("Tag");
                }
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (SetProperty(ref _code, value))
                {
                    RaisePropertyChanged("Code");
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        public string MaterialKindName
        {
            get
            {
                return _materialkindname;
            }
            set
            {
                if (SetProperty(ref _materialkindname, value))
                {
                    RaisePropertyChanged("MaterialKindName");
                }
            }
        }
        /// <summary>
        /// Because of this default, ImageURI is non-null on a new instance; a later null assignment
        /// is still accepted.
        /// </summary>
        private string _imageURI = "nopicture.png";
        public string Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (SetProperty(ref _size, value))
                {
                    RaisePropertyChanged("Size");
                }
            }
        }
        public string ImageURI
        {
            get
            {
                return _imageURI;
            }
            set
            {
                if (SetProperty(ref _imageURI, value))
                {
                    RaisePropertyChanged("ImageURI");
                }
            }
        }
        public double? PriceIn
        {
            get
            {
                return _priceIn;
            }
            set
            {
                if (SetProperty(ref _priceIn, value))
                {
                    RaisePropertyChanged("PriceIn");
                    // This runs after the PriceIn notification, so a handler reacting to PriceIn
                    // still sees the old PriceInEx. Nullable ToString yields an empty string when
                    // _priceIn is null, and otherwise formats the number with the current culture
                    // before conversion.
                    PriceInEx = UString.ConvertToVNNumber(_priceIn.ToString());
                }
            }
        }

        public double? PriceOutOld
        {
            get
            {
                return _priceOutOld;
            }
            set
            {
                if (SetProperty(ref _priceOutOld, value))
                {
                    RaisePropertyChanged("PriceOutOld");
                    // This is the same one-way update as PriceIn: PriceOutOld drives
                    // PriceOutOldEx, but writing PriceOutOldEx never changes PriceOutOld.
                    PriceOutOldEx = UString.ConvertToVNNumber(_priceOutOld.ToString());
                }
            }
        }

        public double? PriceOut
        {
            get
            {
                return _priceOut;
            }
            set
            {
                if (SetProperty(ref _priceOut, value))
                {
                    RaisePropertyChanged("PriceOut");
                    // PriceOutEx is refreshed only when SetProperty reports a change, so assigning
                    // the same price twice leaves the text as it was.
                    PriceOutEx = UString.ConvertToVNNumber(_priceOut.ToString());
                }
            }
        }

        /// <summary>
        /// Setting Quantity directly does not touch QuantityEx, so the two can disagree when code
        /// writes Quantity instead of QuantityEx.
        /// </summary>
        public double? Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                if (SetProperty(ref _quantity, value))
                {
                    RaisePropertyChanged("Quantity");
                }
            }
        }
        /// <summary>
        /// This starts as "0" while _quantity starts null. Since parsing happens only on a change,
        /// assigning "0" to a new instance leaves Quantity null.
        /// </summary>
        private string _quantityEx = "0";
        public string QuantityEx
        {
            get
            {
                return _quantityEx;
            }
            set
            {
                if (SetProperty(ref _quantityEx, value))
                {
                    RaisePropertyChanged("QuantityEx");
                    try
                    {
                        // Under vi-VN defaults '.' groups thousands and ',' marks decimals, so
                        // "1.234,5" becomes 1234.5. Null, empty or non-numeric text throws, and
                        // the empty catch swallows it, leaving Quantity at its previous value
                        // while QuantityEx keeps the rejected text.
                        Quantity = double.Parse(_quantityEx, new System.Globalization.CultureInfo("vi-VN", true));
                    }
                    catch
                    { }
                }
            }
        }

        public double? QuantityInStock
        {
            get
            {
                return _quantityInStock;
            }
            set
            {
                if (SetProperty(ref _quantityInStock, value))
                {
                    RaisePropertyChanged("QuantityInStock");
                    // The lifted comparison is false for null, zero and negatives alike. For
                    // example, 12 is formatted through ConvertToVNNumber, while 0, -3 or null all
                    // show "0".
                    if (_quantityInStock > 0)
                    {
                        QuantityInStockEx = UString.ConvertToVNNumber(_quantityInStock.ToString());
                    }
                    else
                    {
                        QuantityInStockEx = "0";
                    }
                }
            }
        }

        /// <summary>
        /// QuantityInStock's setter writes this value. A direct assignment is accepted but never
        /// parsed back into QuantityInStock.
        /// </summary>
        public string QuantityInStockEx
        {
            get
            {
                return _quantityInStockEx;
            }
            set
            {
                if (SetProperty(ref _quantityInStockEx, value))
                {
                    RaisePropertyChanged("QuantityInStockEx");
                }
            }
        }
        /// <summary>
        /// PriceIn's setter fills this value. Writing it directly only changes the text, never
        /// PriceIn.
        /// </summary>
        public string PriceInEx
        {
            get
            {
                return _priceInEx;
            }
            set
            {
                if (SetProperty(ref _priceInEx, value))
                {
                    RaisePropertyChanged("PriceInEx");
                }
            }
        }

        public string PriceOutOldEx
        {
            get
            {
                return _priceOutOldEx;
            }
            set
            {
                if (SetProperty(ref _priceOutOldEx, value))
                {
                    RaisePropertyChanged("PriceOutOldEx");
                }
            }
        }

        public string PriceOutEx
        {
            get
            {
                return _priceOutEx;
            }
            set
            {
                if (SetProperty(ref _priceOutEx, value))
                {
                    RaisePropertyChanged("PriceOutEx");
                }
            }
        }

        /// <summary>
        /// Ammount and AmmountEx are independent: neither setter updates the other, so keeping them
        /// matched is left to whoever assigns them.
        /// </summary>
        public double? Ammount
        {
            get
            {
                return _ammount;
            }
            set
            {
                if (SetProperty(ref _ammount, value))
                {
                    RaisePropertyChanged("Ammount");
                }
            }
        }
        public string AmmountEx
        {
            get
            {
                return _ammountEx;
            }
            set
            {
                if (SetProperty(ref _ammountEx, value))
                {
                    RaisePropertyChanged("AmmountEx");
                }
            }
        }

        public long? MixTime
        {
            get
            {
                return _mixTime;
            }
            set
            {
                if (SetProperty(ref _mixTime, value))
                {
                    RaisePropertyChanged("MixTime");
                }
            }
        }

        /// <summary>
        /// Unit, group, type, kind and model each keep an id, a code and a name set separately.
        /// Changing an id does not refresh its code or name.
        /// </summary>
        public Guid? IdUnit
        {
            get
            {
                return _idUnit;
            }
            set
            {
                if (SetProperty(ref _idUnit, value))
                {
                    RaisePropertyChanged("IdUnit");
                }
            }
        }

        public string UnitCode
        {
            get
            {
                return _unitcode;
            }
            set
            {
                if (SetProperty(ref _unitcode, value))
                {
                    RaisePropertyChanged("UnitCode");
                }
            }
        }
        public string UnitName
        {
            get
            {
                return _unitname;
            }
            set
            {
                if (SetProperty(ref _unitname, value))
                {
                    RaisePropertyChanged("UnitName");
                }
            }
        }
        public Guid? IdProductGroup
        {
            get
            {
                return _idProductGroup;
            }
            set
            {
                if (SetProperty(ref _idProductGroup, value))
                {
                    RaisePropertyChanged("IdProductGroup");
                }
            }
        }
        public string ProductGroupCode
        {
            get
            {
                return _productgroupcode;
            }
            set
            {
                if (SetProperty(ref _productgroupcode, value))
                {
                    RaisePropertyChanged("ProductGroupCode");
                }
            }
        }
        public string ProductGroupName
        {
            get
            {
                return _productgroupname;
            }
            set
            {
                if (SetProperty(ref _productgroupname, value))
                {
                    RaisePropertyChanged("ProductGroupName");
                }
            }
        }
        /// <summary>
        /// IdProductType is a long?, whereas the other classification ids in this class are Guid?.
        /// </summary>
        public long? IdProductType
        {
            get
            {
                return _idProductType;
            }
            set
            {
                if (SetProperty(ref _idProductType, value))
                {
                    RaisePropertyChanged("IdProductType");
                }
            }
        }

        public string ProductTypeCode
        {
            get
            {
                return _producttypecode;
            }
            set
            {
                if (SetProperty(ref _producttypecode, value))
                {
                    RaisePropertyChanged("ProductTypeCode");
                }
            }
        }

        public string ProductTypeName
        {
            get
            {
                return _producttypename;
            }
            set
            {
                if (SetProperty(ref _producttypename, value))
                {
                    RaisePropertyChanged("ProductTypeName");
                }
            }
        }
        public Guid? IdProductKind
        {
            get
            {
                return idProductKind;
            }
            set
            {
                if (SetProperty(ref idProductKind, value))
                {
                    RaisePropertyChanged("IdProductKind");
                }
            }
        }
        public string ProductKindCode
        {
            get
            {
                return _productkindcode;
            }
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
            get
            {
                return _productkindname;
            }
            set
            {
                if (SetProperty(ref _productkindname, value))
                {
                    RaisePropertyChanged("ProductKindName");
                }
            }
        }

        public Guid? IdProductModel
        {
            get
            {
                return _idproductmodel;
            }
            set
            {
                if (SetProperty(ref _idproductmodel, value))
                {
                    RaisePropertyChanged("IdProductModel");
                }
            }
        }
        public string ProductModelCode
        {
            get
            {
                return _productmodelcode;
            }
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
            get
            {
                return _productmodelname;
            }
            set
            {
                if (SetProperty(ref _productmodelname, value))
                {
                    RaisePropertyChanged("ProductModelName");
                }
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (SetProperty(ref _status, value))
                {
                    RaisePropertyChanged("Status");
                }
            }
        }

        public long? MaintainCircle
        {
            get
            {
                return _maintaincircle;
            }
            set
            {
                if (SetProperty(ref _maintaincircle, value))
                {
                    RaisePropertyChanged("MaintainCircle");
                }
            }
        }
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// IsDiscount rejects null like the scope ids below. Since _isDiscount starts null, it
        /// reads null only until the first true or false is assigned.
        /// </summary>
        public bool? IsDiscount
        {
            get
            {
                return _isDiscount;
            }
            set
            {
                if (value != null && SetProperty(ref _isDiscount, value))
                {
                    RaisePropertyChanged("IsDiscount");
                }
            }
        }

        /// <summary>
        /// Null is dropped before SetProperty, so a scope id can be replaced by another Guid but
        /// never cleared. For example, IdShop = A followed by IdShop = null still reads A; IdBranch
        /// and IdOrg behave the same way.
        /// </summary>
        public Guid? IdShop
        {
            get
            {
                return _idShop;
            }
            set
            {
                if (value != null && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                }
            }
        }

        public Guid? IdBranch
        {
            get
            {
                return _idBranch;
            }
            set
            {
                if (value != null && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                }
            }
        }
      
        public Guid? IdOrg
        {
            get
            {
                return _idOrg;
            }
            set
            {
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }

        /// <summary>
        /// Starts false via _isselected, and unlike IsDiscount and IsDisplayExtra it accepts null.
        /// </summary>
        public bool? IsSelected
        {
            get
            {
                return _isselected;
            }
            set
            {
                if (SetProperty(ref _isselected, value))
                {
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Among the backing fields, only _imageURI, _quantityEx, _isselected and _isDisplayExtra
        /// have initializers; all others start at their type's default.
        /// </summary>
        private Guid _id;
        private string _code;
        private string _name;
        private double? _priceIn;
        private double? _priceOut;
        private double? _quantity;
        private string _priceInEx;
        private string _priceOutEx;
        private long? _mixTime;
        private Guid? _idUnit;
        private Guid? _idProductGroup;
        private Guid? idProductKind;
        private string _chosenCaption;
        private string _chosenColor;
        private string _priceOutOldEx;
        private double? _priceOutOld;
        private bool? _isDiscount;
        private string _status;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private double? _ammount;
        private string _ammountEx;
        private double? _quantityInStock;
        private string _quantityInStockEx;
        private long? _idProductType;
        private string _tag;
        /// <summary>
        /// Each comma-separated pair backs the code and name properties of one classification, for
        /// example _productkindcode and _productkindname.
        /// </summary>
        private string _productkindcode, _productkindname;
        private string _producttypecode, _producttypename;
        private string _productgroupname, _productgroupcode;
        private string _unitcode, _unitname;
        private Guid? _idproductmodel;
        private string _productmodelcode, _productmodelname;
        private string _size;
        private long? _maintaincircle;
        private bool? _isselected = false;
        private Guid? _idmaterialkind;
        private string _materialkindname;

        public string ChosenCaption
        {
            get
            {
                return _chosenCaption;
            }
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
            get
            {
                return _chosenColor;
            }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }

        /// <summary>
        /// With this false initializer and the null guard in the setter, IsDisplayExtra is never
        /// null in this class.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get
            {
                return _isDisplayExtra;
            }
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
