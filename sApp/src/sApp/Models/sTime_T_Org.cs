/*
 * Holds a record of code, name, phone, email, address, image location and branch/org identifiers
 * as a bindable object. Its setters call RaisePropertyChanged only when SetProperty reports a
 * change. IdBranch and IdOrg ignore null, so they can be replaced but not cleared through their
 * setters. ChosenCaption, ChosenColor and IsDisplayExtra hold display state alongside the data.
 */
using sApp;
using sApp.Mvvm;
using Xamarin.Forms;
using System;

namespace sApp.Models
{
    public class sTime_T_Org : BindableBase
    {
        #region public properties
        private Guid _id;
        /// <summary>
        /// Id is a non-nullable Guid, so a new instance reads Guid.Empty until it is assigned.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); }; }
        }
        private string _code;
        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) { RaisePropertyChanged(nameof(Code)); }; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) { RaisePropertyChanged(nameof(Name)); }; }
        }
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set { if (SetProperty(ref _phone, value)) { RaisePropertyChanged(nameof(Phone)); }; }
        }
        private string _email;
        public string Email
        {
            get { return _email; }
            set { if (SetProperty(ref _email, value)) { RaisePropertyChanged(nameof(Email)); }; }
        }
        private string _address;
        public string Address
        {
            get { return _address; }
            set { if (SetProperty(ref _address, value)) { RaisePropertyChanged(nameof(Address)); }; }
        }
        private string _imageURI;
        /// <summary>
        /// The location is kept as a string, and nothing here checks that it forms a valid URI.
        /// </summary>
        public string ImageURI
        {
            get { return _imageURI; }
            set { if (SetProperty(ref _imageURI, value)) { RaisePropertyChanged(nameof(ImageURI)); }; }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Null assignments are skipped by the HasValue test, which leaves the previous branch
            // id and raises no notification. IdOrg below follows the same rule.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); }; }
        }

        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); }; }
        }


        // Using for Syncfusion Chosen
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); }; }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); }; }
        }
        private bool? _isDisplayExtra = false;
        /// <summary>
        /// The flag is initialised to false and guarded against null, so it always reads true or
        /// false.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); }; }
        }


        #endregion public properties
    }
}
