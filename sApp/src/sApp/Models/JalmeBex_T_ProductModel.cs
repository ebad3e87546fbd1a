/*
 * Holds a product model record (id, code, name, image and its product kind) as bindable state for
 * views. Each setter passes the new value to SetProperty and calls RaisePropertyChanged with the
 * property's name when SetProperty returns true. The kind is stored as a nullable id alongside its
 * code and name strings, all set separately. IdShop, IdBranch, IdOrg and IsDisplayExtra keep their
 * previous value when null is assigned.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    /// <summary>
    /// Relies on BindableBase for SetProperty and RaisePropertyChanged; it has no IsSelected or
    /// serial number, unlike the material and part rows.
    /// </summary>
    public class JalmeBex_T_ProductModel : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // The property name is passed as a literal string, so renaming a property needs the
            // string changed too.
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
        /// <summary>
        /// New models show this file name until ImageURI is set; null is accepted and stored.
        /// </summary>
        private string _imageuri = "nopicture.png";
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged( "ImageURI"); }

        }


        private Guid? idProductKind;
        /// <summary>
        /// Changing this id leaves ProductKindCode and ProductKindName as they were; nothing here
        /// syncs them.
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
            set { if (SetProperty(ref _productkindcode, value)) RaisePropertyChanged( "ProductKindCode");}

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
            // A null assignment is skipped before SetProperty runs, so the shop id cannot be
            // cleared through this setter.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) RaisePropertyChanged( "IdShop"); }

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
            // Same null guard as IdShop and IdBranch.
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) RaisePropertyChanged( "IdOrg"); }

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
            // Starts false and ignores null, so it only toggles between true and false.
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged( "IsDisplayExtra"); }

        }
    }
}
