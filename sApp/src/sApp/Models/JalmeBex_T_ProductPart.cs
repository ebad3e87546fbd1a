/*
 * Holds one product part record as bindable state: its id, code, name, serial number, image,
 * product kind and scope ids. Each setter hands the value to SetProperty and calls
 * RaisePropertyChanged with the property's name when SetProperty returns true. The kind is stored
 * as a nullable id plus code and name strings that callers keep in agreement. IdShop, IdBranch,
 * IdOrg and IsDisplayExtra keep their old value when null is assigned.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    /// <summary>
    /// BindableBase supplies SetProperty and RaisePropertyChanged; with no constructor, field
    /// initializers give the only starting values.
    /// </summary>
    public class JalmeBex_T_ProductPart : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // The literal name passed to RaisePropertyChanged must match the property, so a rename
            // needs both changed.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged( "Id"); }

        }
        private string _code;
        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) RaisePropertyChanged( "Code"); }

        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged( "Name"); }

        }

        private string _serialnumber;
        /// <summary>
        /// Stored as given, with no format check; null and empty serial numbers are kept.
        /// </summary>
        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged( "SerialNumber"); }

        }

        /// <summary>
        /// Reads as this file name until ImageURI is assigned; a null assignment is stored, because
        /// no guard applies here.
        /// </summary>
        private string _imageuri = "nopicture.png";
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged( "ImageURI"); }

        }

        private Guid? idProductKind;
        /// <summary>
        /// Setting this id does not touch ProductKindCode or ProductKindName.
        /// </summary>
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
            // HasValue short-circuits the condition, so null skips SetProperty and the earlier
            // shop id stays.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) RaisePropertyChanged( "IdShop"); }

        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Same null guard as IdShop.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) RaisePropertyChanged( "IdBranch"); }

        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Same null guard, so the organisation id can only be changed to another id.
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) RaisePropertyChanged( "IdOrg"); }

        }
        /// <summary>
        /// Starts false, yet the setter accepts null, so this can read true, false or null.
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
            // Null is dropped and the start value is false, so the flag stays two-valued.
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged( "IsDisplayExtra"); }

        }

    }
}
