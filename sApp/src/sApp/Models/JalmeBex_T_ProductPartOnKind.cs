/*
 * Holds one row linking a product part to a product kind, with the part's current and earlier
 * serial numbers and warranty data, as bindable state for views. Each setter passes the value to
 * SetProperty and calls RaisePropertyChanged with the property's name when SetProperty returns
 * true. Kind and part are each a nullable id beside their code and name strings, which callers set
 * separately. IdShop, IdBranch, IdOrg and IsDisplayExtra ignore null assignments; the other
 * properties store whatever they are given.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    /// <summary>
    /// Inherits its change helpers from BindableBase; no constructor is declared, so the
    /// initializers below set the starting values.
    /// </summary>
    public class JalmeBex_T_ProductPartOnKind : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // Names are passed to RaisePropertyChanged as literals, so renaming a property means
            // editing its string as well.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }

        }

        private Guid? idProductKind;
        /// <summary>
        /// Nullable so a row can exist without a kind; the kind code and name are not updated when
        /// this changes.
        /// </summary>
        public Guid? IdProductKind
        {
            get { return idProductKind; }
            set { if (SetProperty(ref idProductKind, value)) RaisePropertyChanged("IdProductKind"); }

        }


        private string _productkindcode;
        public string ProductKindCode
        {
            get { return _productkindcode; }
            set { if (SetProperty(ref _productkindcode, value)) RaisePropertyChanged("ProductKindCode"); }

        }


        private string _productkindname;
        public string ProductKindName
        {
            get { return _productkindname; }
            set { if (SetProperty(ref _productkindname, value)) RaisePropertyChanged("ProductKindName"); }

        }
        private Guid? _idproductpart;
        /// <summary>
        /// Changing the part id leaves ProductPartCode and ProductPartName as they were.
        /// </summary>
        public Guid? IdProductPart
        {
            get { return _idproductpart; }
            set { if (SetProperty(ref _idproductpart, value)) RaisePropertyChanged("IdProductPart"); }

        }

        private string _productpartcode;
        public string ProductPartCode
        {
            get { return _productpartcode; }
            set { if (SetProperty(ref _productpartcode, value)) RaisePropertyChanged("ProductPartCode"); }

        }


        private string _productpartname;
        public string ProductPartName
        {
            get { return _productpartname; }
            set { if (SetProperty(ref _productpartname, value)) RaisePropertyChanged("ProductPartName"); }

        }


        private string _oldserialnumber;
        /// <summary>
        /// Separate from SerialNumber: setting SerialNumber does not move the previous value here,
        /// so callers fill OldSerialNumber themselves.
        /// </summary>
        public string OldSerialNumber
        {
            get { return _oldserialnumber; }
            set { if (SetProperty(ref _oldserialnumber, value)) RaisePropertyChanged("OldSerialNumber"); }

        }
        private string _serialnumber;
        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged("SerialNumber"); }

        }


        /// <summary>
        /// Each new row shows this file name until ImageURI is set; assigning null stores null.
        /// </summary>
        private string _imageuri = "nopicture.png";
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged("ImageURI"); }

        }

        private DateTime? _warrantyenddate;
        public DateTime? WarrantyEndDate
        {
            get { return _warrantyenddate; }
            set { if (SetProperty(ref _warrantyenddate, value)) RaisePropertyChanged("WarrantyEndDate"); }

        }

        /// <summary>
        /// Not derived from WarrantyEndDate anywhere in this class, so the two can disagree unless
        /// both are set.
        /// </summary>
        private string _warrantyenddateex;
        public string WarrantyEndDateEx
        {
            get { return _warrantyenddateex; }
            set { if (SetProperty(ref _warrantyenddateex, value)) RaisePropertyChanged("WarrantyEndDateEx"); }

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
            // HasValue is tested first, so null skips SetProperty, keeps the stored shop id and
            // raises no notification.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); }

        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Same null guard as IdShop.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); }

        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Same null guard, so a stored organisation id can be replaced but never cleared here.
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); }

        }
        /// <summary>
        /// Starts false; the setter accepts null, so three states are possible.
        /// </summary>
        private bool? _isselected = false;
        public bool? IsSelected
        {
            get { return _isselected; }
            set { if (SetProperty(ref _isselected, value)) RaisePropertyChanged("IsSelected"); }

        }


        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); }

        }

        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); }

        }

        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            // With null rejected and false as the start, this flag only ever holds true or false.
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }

        }
    }
}
