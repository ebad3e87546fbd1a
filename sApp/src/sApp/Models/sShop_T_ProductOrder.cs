/*
 * Holds one product line's bindable state using the same store-then-notify setters as the product
 * model: each write goes through SetProperty, and a named notification is raised only when that
 * call returns true. Setting PriceIn, PriceOut or Quantity also rewrites PriceInEx, PriceOutEx or
 * QuantityEx from UString.ConvertToVNNumber. IdBranch, IdOrg and IsDisplayExtra drop null writes,
 * while the other nullable members accept null.
 */
using System;
using sApp.Mvvm;
using sApp.Favorite;


namespace sApp.Models
{
    public class sShop_T_ProductOrder : sApp.Mvvm.BindableBase
    {
        private Guid _id;
        private string _code;
        private string _name;
        /// <summary>
        /// Has no initial address, so ImageURI reads null until something assigns it.
        /// </summary>
        private string _imageURI;
        private long? _priceIn;
        private long? _priceOut;
        /// <summary>
        /// Starts at 0. A first write of 0 to a new instance is no change, so QuantityEx stays null
        /// until Quantity takes a different value.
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
        /// <summary>
        /// Starts false, and the setter ignores null, so IsDisplayExtra always reads true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _status;

        public Guid Id
        {
            get { return _id; }
            set
            {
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
                    // Raised after the PriceIn notification. A null PriceIn is still formatted, as
                    // the text of an empty nullable, so PriceInEx is replaced instead of keeping
                    // the last price.
                    PriceInEx = UString.ConvertToVNNumber(_priceIn.ToString(), 0);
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
                    // Formats from the stored field, so PriceOutEx follows every reported change
                    // to PriceOut, including a change to null.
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
                    // Formats every new quantity, zero and negatives included. For example, going
                    // from 5 to 0 sends "0" to the converter, whereas the product model sets empty
                    // text for a count of 0 or less.
                    QuantityEx = UString.ConvertToVNNumber(_quantity.ToString(), 0);
                }
            }
        }
        /// <summary>
        /// Publicly writable, so the formatted text can be overwritten directly. It is replaced
        /// again on the next PriceIn change.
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
        /// No null guard here or on IdProductGroup and IdProductKind, so these ids can be cleared
        /// by writing null.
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
                // The HasValue check short-circuits, so a null write neither stores nor notifies
                // and the current value remains.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set
            {
                // Null writes are dropped here and in IdOrg, so a branch or org id, once set, can
                // only be replaced, never cleared.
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
