/*
 * Holds a shop's code, name, contact details, image, coordinates and parent branch and org ids for
 * data binding. Every setter writes through SetProperty and calls RaisePropertyChanged only when
 * SetProperty returns true. Unlike the ticket and staff models, this one gives ImageURI no default
 * and does not copy a user name into Phone, so Phone is set only directly.
 */
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    #region Model JalmeBex_T_Shop
    /// <summary>
    /// Cửa hàng
    /// </summary>
    public class JalmeBex_T_Shop : Mvvm.BindableBase
    {
        /// <summary>
        /// Id defaults to Guid.Empty until it is assigned.
        /// </summary>
        public Guid Id { get { return _id; } set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); } }
        public string Code { get { return _code; } set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); } }
        public string Name { get { return _name; } set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); } }
        public string Phone { get { return _phone; } set { if (SetProperty(ref _phone, value)) RaisePropertyChanged("Phone"); } }
        public string Email { get { return _email; } set { if (SetProperty(ref _email, value)) RaisePropertyChanged("Email"); } }
        public string ImageURI { get { return _imageURI; } set { if (SetProperty(ref _imageURI, value)) RaisePropertyChanged("ImageURI"); } }
        public string Address { get { return _address; } set { if (SetProperty(ref _address, value)) RaisePropertyChanged("Address"); } }


        /// <summary>
        /// Vĩ độ
        /// </summary>
        public string Latitude { get { return _latitude; } set { if (SetProperty(ref _latitude, value)) RaisePropertyChanged("Latitude"); } }
        /// <summary>
        /// Kinh độ
        /// </summary>
        public string Longtitude { get { return _longtitude; } set { if (SetProperty(ref _longtitude, value)) RaisePropertyChanged("Longtitude"); } }
        /// <summary>
        /// GPSLocation and the Latitude and Longtitude strings are independent, so callers must set
        /// both when they need to match.
        /// </summary>
        public Location GPSLocation { get { return _location; } set { if (SetProperty(ref _location, value)) RaisePropertyChanged("GPSLocation"); } }

        /// <summary>
        /// IdBranch and IdOrg ignore null. Once set, they cannot be cleared through the property,
        /// and a null assignment raises no notification.
        /// </summary>
        public Guid? IdBranch { get { return _idBranch; } set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); } }
        public Guid? IdOrg { get { return _idOrg; } set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); } }

        /// <summary>
        /// ChosenCaption and ChosenColor have no initial values and accept null.
        /// </summary>
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); } }

        /// <summary>
        /// Starts false and rejects null, so it only ever holds true or false.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); } }

        private bool? _isDisplayExtra = false;
        private Guid _id;
        private string _code;
        private string _name;
        private string _phone;
        private string _email;
        private string _address;
        /// <summary>
        /// This field has no initializer, so ImageURI is null until it is assigned.
        /// </summary>
        private string _imageURI;
        private string _chosenCaption;
        private string _chosenColor;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _latitude;
        private string _longtitude;
        private Location _location;
    }
    #endregion
}
