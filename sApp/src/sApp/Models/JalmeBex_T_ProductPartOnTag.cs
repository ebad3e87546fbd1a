/*
 * Carries a product kind, a product part, a tag, old and new serial numbers, a warranty end date,
 * an image value and display state as a bindable model. Each setter stores its value through
 * BindableBase.SetProperty and calls RaisePropertyChanged for that property only when SetProperty
 * returns true. No setter writes any field but its own, so callers must set related values such as
 * WarrantyEndDate and WarrantyEndDateEx, or SerialNumber and OldSerialNumber, themselves. The
 * shop, branch, org and IsDisplayExtra setters ignore null; the other setters store it.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class JalmeBex_T_ProductPartOnTag : BindableBase
    {
        private Guid _id;
        private Guid? idProductKind;
        private string _productkindcode;
        private string _productkindname;
        private Guid? _idproductpart;
        private string _productpartcode;
        private string _productpartname;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        /// <summary>
        /// Starts false, but the IsSelected setter has no null guard, so a binding that writes null
        /// stores it and IsSelected can later read null.
        /// </summary>
        private bool? _isselected = false;

        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Starts false, and the IsDisplayExtra setter rejects null, so IsDisplayExtra never reads
        /// null.
        /// </summary>
        private bool? _isDisplayExtra = false;


        /// <summary>
        /// ImageURI returns this default until a caller assigns another value; assigning null
        /// replaces it, because this setter has no null guard.
        /// </summary>
        private string _imageuri = "nopicture.png";
        private string _tag;
        private string _serialnumber;
        private DateTime? _warrantyenddate;
        /// <summary>
        /// Kept apart from _warrantyenddate: neither setter copies into the other, so assigning
        /// WarrantyEndDate leaves WarrantyEndDateEx unchanged until a caller sets it too.
        /// </summary>
        private string _warrantyenddateex;
        private string _note;
        private string _oldserialnumber;

        public Guid Id
        {
            get { return _id; }
            // Notification is raised here only when SetProperty returns true; an assignment for
            // which it returns false raises nothing from this setter.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged(nameof(Id)); }
        }

        public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) RaisePropertyChanged(nameof(Tag)); }
        }

        public Guid? IdProductKind
        {
            get { return idProductKind; }
            set { if (SetProperty(ref idProductKind, value)) RaisePropertyChanged(nameof(IdProductKind)); }
        }

        public string ProductKindCode
        {
            get { return _productkindcode; }
            set { if (SetProperty(ref _productkindcode, value)) RaisePropertyChanged(nameof(ProductKindCode)); }
        }

        public string ProductKindName
        {
            get { return _productkindname; }
            set { if (SetProperty(ref _productkindname, value)) RaisePropertyChanged(nameof(ProductKindName)); }
        }

        public Guid? IdProductPart
        {
            get { return _idproductpart; }
            set { if (SetProperty(ref _idproductpart, value)) RaisePropertyChanged(nameof(IdProductPart)); }
        }

        public string ProductPartCode
        {
            get { return _productpartcode; }
            set { if (SetProperty(ref _productpartcode, value)) RaisePropertyChanged(nameof(ProductPartCode)); }
        }

        public string ProductPartName
        {
            get { return _productpartname; }
            set { if (SetProperty(ref _productpartname, value)) RaisePropertyChanged(nameof(ProductPartName)); }
        }

        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged(nameof(ImageURI)); }
        }

        /// <summary>
        /// Has no link to SerialNumber: setting SerialNumber does not move the previous value into
        /// OldSerialNumber, so callers that need both must assign both.
        /// </summary>
        public string OldSerialNumber
        {
            get { return _oldserialnumber; }
            set { if (SetProperty(ref _oldserialnumber, value)) RaisePropertyChanged(nameof(OldSerialNumber)); }
        }

        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged(nameof(SerialNumber)); }
        }

        public DateTime? WarrantyEndDate
        {
            get { return _warrantyenddate; }
            set { if (SetProperty(ref _warrantyenddate, value)) RaisePropertyChanged(nameof(WarrantyEndDate)); }
        }

        public string WarrantyEndDateEx
        {
            get { return _warrantyenddateex; }
            set { if (SetProperty(ref _warrantyenddateex, value)) RaisePropertyChanged(nameof(WarrantyEndDateEx)); }
        }

        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged(nameof(Note)); }
        }

        public Guid? IdShop
        {
            get { return _idShop; }
            // A null value stops the condition before SetProperty runs, so IdShop keeps its last
            // value. If IdShop is set to G and then to null, it still reads G, and once set it
            // cannot return to null through this property.
            set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged(nameof(IdShop)); }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Uses the same null guard as IdShop, so null assignments leave the current IdBranch
            // in place.
            set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged(nameof(IdBranch)); }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Uses the same null guard as IdShop, so null assignments leave the current IdOrg in
            // place.
            set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged(nameof(IdOrg)); }
        }

        public bool? IsSelected
        {
            get { return _isselected; }
            set { if (SetProperty(ref _isselected, value)) RaisePropertyChanged(nameof(IsSelected)); }
        }

        public string ChosenCaption
        {
            get => _chosenCaption;
            set
            {
                // ChosenCaption and ChosenColor have no null guard, so null is stored and passed
                // on like any other value.
                if (SetProperty(ref _chosenCaption, value))
                    RaisePropertyChanged(nameof(ChosenCaption));
            }
        }

        public string ChosenColor
        {
            get => _chosenColor;
            set
            {
                if (SetProperty(ref _chosenColor, value))
                    RaisePropertyChanged(nameof(ChosenColor));
            }
        }

        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                    RaisePropertyChanged(nameof(IsDisplayExtra));
            }
        }
    }
}
