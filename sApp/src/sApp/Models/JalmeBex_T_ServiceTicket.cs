/*
 * Holds a service ticket's contact and login details, coordinates, image and shop, branch and org
 * ids for data binding. Each setter raises RaisePropertyChanged only when SetProperty reports a
 * change. The UserName setter copies its new value into Phone, so the order of assignment decides
 * which phone value survives. The Latitude and Longtitude strings and the Location object are
 * stored separately and are not derived from each other.
 */
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    #region Model Table JalmeBex_T_ServiceTicket
    public class JalmeBex_T_ServiceTicket : Mvvm.BindableBase
    {
        public Guid Id { get { return _id; } set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); } }
        public string IdDevice { get { return _idDevice; } set { if (SetProperty(ref _idDevice, value)) RaisePropertyChanged("IdDevice"); } }
        public Guid? IdUser { get { return _idUser; } set { if (SetProperty(ref _idUser, value)) RaisePropertyChanged("IdUser"); } }
        public string ImageURI { get { return _imageURI; } set { if (SetProperty(ref _imageURI, value)) RaisePropertyChanged("ImageURI"); } }
        /// <summary>
        /// On a change, Phone is set to the new user name after the field is updated. For example,
        /// Phone = "a" then UserName = "b" leaves Phone as "b"; setting Phone afterwards overrides
        /// it without touching UserName.
        /// </summary>
        public string UserName { get { return _userName; } set { if (SetProperty(ref _userName, value)) { Phone = UserName; RaisePropertyChanged("UserName"); } } }
        public string Password { get { return _password; } set { if (SetProperty(ref _password, value)) RaisePropertyChanged("Password"); } }
        public string Code { get { return _code; } set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); } }
        public string Name { get { return _name; } set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); } }
        public string Phone { get { return _phone; } set { if (SetProperty(ref _phone, value)) RaisePropertyChanged("Phone"); } }
        public string Email { get { return _email; } set { if (SetProperty(ref _email, value)) RaisePropertyChanged("Email"); } }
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
        /// GPSLocation holds a Xamarin.Essentials Location; assigning it does not update the
        /// Latitude and Longtitude strings, and assigning those does not update it.
        /// </summary>
        public Location GPSLocation { get { return _location; } set { if (SetProperty(ref _location, value)) RaisePropertyChanged("GPSLocation"); } }

        #region Shop Branch Org
        /// <summary>
        /// The null check skips SetProperty, so these ids can be set, but a later null assignment
        /// keeps the previous value and raises nothing.
        /// </summary>
        public Guid? IdShop { get { return _idShop; } set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); } }
        public Guid? IdBranch { get { return _idBranch; } set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); } }
        public Guid? IdOrg { get { return _idOrg; } set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); } }
        #endregion
        #region Others
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); } }
        /// <summary>
        /// IsDisplayExtra starts false and rejects null, so it never reads as null.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); } }
        #endregion
        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Default image file name until ImageURI is set; unlike the id setters, ImageURI accepts
        /// null and would replace it.
        /// </summary>
        private string _imageURI = "nopicture.png";
        private Guid _id;
        private string _userName;
        private string _password;
        private string _code;
        private string _name;
        private string _phone;
        private string _email;
        private string _address;
        private string _latitude;
        private string _longtitude;
        private string _chosenCaption;
        private string _chosenColor;
        private Location _location;
        private string _idDevice;
        private Guid? _idUser;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
    }
    #endregion
}
