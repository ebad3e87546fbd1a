/*
 * Holds one product's bindable display state. Each setter stores its value through SetProperty and
 * raises a named change notification only when that call returns true. The PriceIn, PriceOutOld,
 * PriceOut and Quantity setters also rewrite a matching Ex text property through
 * UString.ConvertToVNNumber, so setting the number is what keeps the text in step. Ammount and
 * AmmountEx have no such link and are set separately. The selection and id members either accept
 * any value or, where guarded by HasValue, ignore null.
 */
using System;
using sApp.Favorite;


namespace sApp.Models
{
    public class sShop_T_Product : sApp.Mvvm.BindableBase
    {
        /// <summary>
        /// Starts with a fixed non-null image address, so a product whose ImageURI is never
        /// assigned still has an image to bind. The setter has no null guard, so assigning null
        /// replaces the default.
        /// </summary>
        string _imageURI = "https://vignette.wikia.nocookie.net/tu-chan-lieu-thien-quan/images/1/12/No-image-news.png/revision/latest?cb=20191022055835&path-prefix=vi";
        private Guid _id;
        private string _code;
        private string _name;
        private long? _priceIn;
        private long? _priceOut;
        /// <summary>
        /// Defaults to 0. Assigning 0 to a new instance therefore matches the stored value, and
        /// when SetProperty reports no change, QuantityEx keeps its initial null rather than
        /// becoming empty text.
        /// </summary>
        private long _quantity;
        private string _priceInEx;
        private string _priceOutEx;
        private string _quantityEx;
        private long? _mixTime;
        private Guid? _idUnit;
        private Guid? _idProductGroup;
        private Guid? idProductKind;
        private string _chosenCaption;
        private string _chosenColor;
        private string _priceOutOldEx;
        private long? _priceOutOld;
        /// <summary>
        /// Starts at false, and the IsDisplayExtra setter drops null writes, so IsDisplayExtra
        /// never reads as null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Starts null. Because the IsDiscount setter drops null, it leaves null at the first true
        /// or false written and can never be cleared back to null through the property.
        /// </summary>
        private bool? _isDiscount;
        private string _status;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _unit;
        private string _productGroup;
        /// <summary>
        /// Stored independently of _ammountEx: writing Ammount does not reformat AmmountEx, and
        /// nothing here derives one from the other.
        /// </summary>
        private long _ammount;
        private string _ammountEx;

        public Guid Id
        {
            get { return _id; }
            set
            {
                // Notifies only when SetProperty returns true, so assigning an equal value raises
                // nothing from this setter. The setters below repeat this shape, some with an
                // added HasValue check.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public string Code
        {
            get { return _code; }
            set
            {
                if (SetProperty(ref _code, value))
                {
                    RaisePropertyChanged(nameof(Code));
                }
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public string ImageURI
        {
            get { return _imageURI; }
            set
            {
                if (SetProperty(ref _imageURI, value))
                {
                    RaisePropertyChanged(nameof(ImageURI));
                }
            }
        }
        public long? PriceIn
        {
            get { return _priceIn; }
            set
            {
                if (SetProperty(ref _priceIn, value))
                {
                    RaisePropertyChanged(nameof(PriceIn));
                    // Runs after the PriceIn notification, so a PriceIn handler that reads
                    // PriceInEx still sees the previous text. A null PriceIn is also formatted, as
                    // the text of an empty nullable, so the old price text is replaced rather than
                    // kept.
                    PriceInEx = UString.ConvertToVNNumber(_priceIn.ToString(), 0);
                }
            }
        }

        public long? PriceOutOld
        {
            get { return _priceOutOld; }
            set
            {
                if (SetProperty(ref _priceOutOld, value))
                {
                    RaisePropertyChanged(nameof(PriceOutOld));
                    // Keeps PriceOutOldEx in step with PriceOutOld by the same store-then-format
                    // order as PriceIn.
                    PriceOutOldEx = UString.ConvertToVNNumber(_priceOutOld.ToString(), 0);
                }
            }
        }
        public long? PriceOut
        {
            get { return _priceOut; }
            set
            {
                if (SetProperty(ref _priceOut, value))
                {
                    RaisePropertyChanged(nameof(PriceOut));
                    // Reformats from the field just stored, so PriceOutEx reflects the new
                    // PriceOut, including when it is set to null.
                    PriceOutEx = UString.ConvertToVNNumber(_priceOut.ToString(), 0);
                }
            }
        }
        public long Quantity
        {
            get { return _quantity; }
            set
            {
                if (SetProperty(ref _quantity, value))
                {
                    RaisePropertyChanged(nameof(Quantity));
                    // Tests the value just stored, and only positive quantities are formatted. For
                    // example, Quantity = 12 sends "12" to the converter, while 0 or -3 set
                    // QuantityEx to empty text, so a zero or negative count shows no text.
                    if (Quantity > 0)
                    {
                        QuantityEx = UString.ConvertToVNNumber(_quantity.ToString(), 0);
                    }
                    else
                    {
                        QuantityEx = "";
                    }
                }
            }
        }
        /// <summary>
        /// Has a public setter, so a caller can overwrite the formatted text directly. The next
        /// change to PriceIn replaces it again.
        /// </summary>
        public string PriceInEx
        {
            get { return _priceInEx; }
            set
            {
                if (SetProperty(ref _priceInEx, value))
                {
                    RaisePropertyChanged(nameof(PriceInEx));
                }
            }
        }
        public string PriceOutOldEx
        {
            get { return _priceOutOldEx; }
            set
            {
                if (SetProperty(ref _priceOutOldEx, value))
                {
                    RaisePropertyChanged(nameof(PriceOutOldEx));
                }
            }
        }
        public string PriceOutEx
        {
            get { return _priceOutEx; }
            set
            {
                if (SetProperty(ref _priceOutEx, value))
                {
                    RaisePropertyChanged(nameof(PriceOutEx));
                }
            }
        }
        /// <summary>
        /// Also writable directly. A value assigned here survives until Quantity next changes.
        /// </summary>
        public string QuantityEx
        {
            get { return _quantityEx; }
            set
            {
                if (SetProperty(ref _quantityEx, value))
                {
                    RaisePropertyChanged(nameof(QuantityEx));
                }
            }
        }
        public long Ammount
        {
            get { return _ammount; }
            set
            {
                if (SetProperty(ref _ammount, value))
                {
                    RaisePropertyChanged(nameof(Ammount));
                }
            }
        }
        public string AmmountEx
        {
            get { return _ammountEx; }
            set
            {
                if (SetProperty(ref _ammountEx, value))
                {
                    RaisePropertyChanged(nameof(AmmountEx));
                }
            }
        }


        public long? MixTime
        {
            get { return _mixTime; }
            set
            {
                if (SetProperty(ref _mixTime, value))
                {
                    RaisePropertyChanged(nameof(MixTime));
                }
            }
        }

        /// <summary>
        /// IdUnit, IdProductGroup and IdProductKind have no HasValue guard, so null can be written
        /// to clear them.
        /// </summary>
        public Guid? IdUnit
        {
            get { return _idUnit; }
            set
            {
                if (SetProperty(ref _idUnit, value))
                {
                    RaisePropertyChanged(nameof(IdUnit));
                }
            }
        }
        public string Unit
        {
            get { return _unit; }
            set
            {
                if (SetProperty(ref _unit, value))
                {
                    RaisePropertyChanged(nameof(Unit));
                }
            }
        }


        public Guid? IdProductGroup
        {
            get { return _idProductGroup; }
            set
            {
                if (SetProperty(ref _idProductGroup, value))
                {
                    RaisePropertyChanged(nameof(IdProductGroup));
                }
            }
        }

        public string ProductGroup
        {
            get { return _productGroup; }
            set
            {
                if (SetProperty(ref _productGroup, value))
                {
                    RaisePropertyChanged(nameof(ProductGroup));
                }
            }
        }

        public Guid? IdProductKind
        {
            get { return idProductKind; }
            set
            {
                if (SetProperty(ref idProductKind, value))
                {
                    RaisePropertyChanged(nameof(IdProductKind));
                }
            }
        }
        public string Status
        {
            get { return _status; }
            set
            {
                if (SetProperty(ref _status, value))
                {
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }
        public string Note
        {
            get { return _note; }
            set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged(nameof(Note));
                }
            }
        }
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged(nameof(ChosenCaption));
                }
            }
        }
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged(nameof(ChosenColor));
                }
            }
        }

        public bool? IsDisplayExtra
        {
            get
            {
                return _isDisplayExtra;
            }
            set
            {
                // The HasValue test runs first and short-circuits, so a null write never reaches
                // SetProperty, raises nothing, and leaves the stored value unchanged.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }

        public bool? IsDiscount
        {
            get
            {
                return _isDiscount;
            }
            set
            {
                // Same null guard as IsDisplayExtra: only true or false is ever stored once the
                // first value arrives.
                if (value.HasValue && SetProperty(ref _isDiscount, value))
                {
                    RaisePropertyChanged(nameof(IsDiscount));
                }
            }
        }

        public Guid? IdShop
        {
            get { return _idShop; }
            set
            {
                // A null write is dropped, so once a shop id is set it can be replaced by another
                // id but not cleared. IdBranch and IdOrg below behave the same way.
                if (value.HasValue && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged(nameof(IdShop));
                }
            }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set
            {
                if (value.HasValue && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged(nameof(IdBranch));
                }
            }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                if (value.HasValue && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged(nameof(IdOrg));
                }
            }
        }

    }
}
