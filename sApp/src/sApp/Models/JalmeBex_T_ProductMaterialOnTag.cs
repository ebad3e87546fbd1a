/*
 * Holds one row tying a tag string to a product kind and a material, as bindable state for views.
 * Each property stores its value in a private field, and its setter passes the value to
 * SetProperty and then calls RaisePropertyChanged with the property's name when SetProperty
 * returns true. Kind and material appear both as nullable ids and as code and name strings, which
 * callers must keep consistent themselves. The shop, branch and organisation ids and
 * IsDisplayExtra skip null assignments; the remaining properties, including IsSelected, accept
 * null.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    /// <summary>
    /// Gets its change-notification helpers from BindableBase and declares no constructor, so only
    /// the field initializers set starting values.
    /// </summary>
    public class JalmeBex_T_ProductMaterialOnTag : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // Literal property names are passed to RaisePropertyChanged throughout, so a property
            // rename must be matched by the string.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged( "Id"); }

        }
        private string _tag;
        /// <summary>
        /// Plain string with no trimming or validation; empty and null tags are stored as given.
        /// </summary>
        public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) RaisePropertyChanged( "Tag"); }

        }

        private Guid? idProductKind;
        public Guid? IdProductKind
        {
            get { return idProductKind; }
            set { if (SetProperty(ref idProductKind, value)) RaisePropertyChanged( "IdProductKind"); }

        }

        private string _productkindcode;
        public string ProductKindCode
        {
            get { return _productkindcode; }
            set { if (SetProperty(ref _productkindcode, value)) RaisePropertyChanged( "ProductKindCode"); }

        }


        private string _productkindname;
        public string ProductKindName
        {
            get { return _productkindname; }
            set { if (SetProperty(ref _productkindname, value)) RaisePropertyChanged( "ProductKindName"); }

        }


        private Guid? _idproductpart;
        /// <summary>
        /// The backing field is named _idproductpart even though the property speaks of a material;
        /// both refer to the same stored value.
        /// </summary>
        public Guid? IdProductMaterial
        {
            get { return _idproductpart; }
            set { if (SetProperty(ref _idproductpart, value)) RaisePropertyChanged( "IdProductMaterial"); }

        }

        private string _productpartcode;
        /// <summary>
        /// Stored in _productpartcode; ProductMaterialName below likewise uses _productpartname.
        /// </summary>
        public string ProductMaterialCode
        {
            get { return _productpartcode; }
            set { if (SetProperty(ref _productpartcode, value)) RaisePropertyChanged( "ProductMaterialCode"); }

        }


        private string _productpartname;
        public string ProductMaterialName
        {
            get { return _productpartname; }
            set { if (SetProperty(ref _productpartname, value)) RaisePropertyChanged( "ProductMaterialName"); }

        }
        private string _materialkindname;
        public string MaterialKindName
        {
            get { return _materialkindname; }
            set { if (SetProperty(ref _materialkindname, value)) RaisePropertyChanged("MaterialKindName"); }

        }
        /// <summary>
        /// A new instance shows this file name until ImageURI is set; a null assignment is stored
        /// as null, since no guard applies.
        /// </summary>
        private string _imageuri = "nopicture.png";
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged( "ImageURI"); }

        }

        private string _serialnumber;
        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged( "SerialNumber"); }

        }

        private DateTime? _warrantyenddate;
        public DateTime? WarrantyEndDate
        {
            get { return _warrantyenddate; }
            set { if (SetProperty(ref _warrantyenddate, value)) RaisePropertyChanged( "WarrantyEndDate"); }

        }

        /// <summary>
        /// Independent of WarrantyEndDate: nothing in this class formats the date into this string,
        /// so callers set both.
        /// </summary>
        private string _warrantyenddateex;
        public string WarrantyEndDateEx
        {
            get { return _warrantyenddateex; }
            set { if (SetProperty(ref _warrantyenddateex, value)) RaisePropertyChanged( "WarrantyEndDateEx"); }

        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged( "Note"); }

        }

        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // The HasValue check runs first, so assigning null neither calls SetProperty nor
            // raises a notification and the old shop id is kept.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) RaisePropertyChanged( "IdShop"); }

        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Null is ignored the same way as for IdShop.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) RaisePropertyChanged( "IdBranch"); }

        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Null is ignored the same way as for IdShop, so a stored organisation id can only be
            // swapped for another id.
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); }

        }
        /// <summary>
        /// Begins as false, but the setter allows null, giving three possible states.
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
            // With null rejected and a starting value of false, this flag only ever reads true or
            // false.
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }

        }
    }
}
