/*
 * Holds one row pairing a product kind with a material as bindable state, for views that listen
 * for property changes. Each property keeps its value in a private field; its setter hands the new
 * value to SetProperty and calls RaisePropertyChanged with the property's name when SetProperty
 * returns true. The kind and the material are each carried as a nullable id next to their code and
 * name strings, and nothing here looks one up from the other, so callers fill all of them. IdShop,
 * IdBranch, IdOrg and IsDisplayExtra ignore null assignments, while every other property accepts
 * null.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    /// <summary>
    /// Inherits SetProperty and RaisePropertyChanged from BindableBase; with no constructor
    /// declared, an instance starts from field defaults plus the initializers below.
    /// </summary>
    public class JalmeBex_T_ProductMaterialOnKind : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // The string passed to RaisePropertyChanged is a literal, so renaming a property means
            // editing this string too, or listeners stay keyed to the old name.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged( "Id"); }

        }

        /// <summary>
        /// Nullable, so a row can exist before its kind is chosen; ProductKindCode and
        /// ProductKindName are not cleared or refreshed when this id changes.
        /// </summary>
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
        private Guid? _idproductmaterial;
        public Guid? IdProductMaterial
        {
            get { return _idproductmaterial; }
            set { if (SetProperty(ref _idproductmaterial, value)) RaisePropertyChanged( "IdProductMaterial"); }
        }

        private string _productpartcode;
        /// <summary>
        /// Backed by _productpartcode, not a material-named field, so a change to that field shows
        /// up through this property.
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

        private string _serialnumber;
        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged( "SerialNumber"); }

        }


        /// <summary>
        /// Each new instance reports this file name until ImageURI is assigned; the setter has no
        /// null guard, so assigning null replaces it with null.
        /// </summary>
        private string _imageuri="nopicture.png";
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged( "ImageURI"); }

        }

        private DateTime? _warrantyenddate;
        public DateTime? WarrantyEndDate
        {
            get { return _warrantyenddate; }
            set { if (SetProperty(ref _warrantyenddate, value)) RaisePropertyChanged( "WarrantyEndDate"); }

        }

        /// <summary>
        /// Kept apart from WarrantyEndDate: no code in this class builds this string from the date,
        /// so setting one leaves the other unchanged.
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
            // HasValue short-circuits before SetProperty, so a null assignment keeps the earlier
            // id and raises no notification; once IdShop holds an id it cannot be cleared back to
            // null through this setter.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) RaisePropertyChanged( "IdShop"); }

        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Same null guard as IdShop: a null assignment is dropped and the stored branch id
            // stays.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) RaisePropertyChanged( "IdBranch"); }

        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Same null guard as IdShop and IdBranch, so the organisation id can only be replaced
            // by another id.
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) RaisePropertyChanged( "IdOrg"); }

        }
        /// <summary>
        /// Starts false rather than null, and the setter accepts null, so IsSelected can hold true,
        /// false or null.
        /// </summary>
        private bool? _isselected = false;
        public bool? IsSelected
        {
            get { return _isselected; }
            set { if (SetProperty(ref _isselected, value)) RaisePropertyChanged( "IsSelected"); }

        }


        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged( "ChosenCaption"); }

        }

        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged( "ChosenColor"); }

        }

        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            // The null guard means this flag starts false and afterwards only moves between true
            // and false.
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged( "IsDisplayExtra"); }

        }

    }
}
