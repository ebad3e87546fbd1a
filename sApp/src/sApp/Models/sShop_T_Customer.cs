/*
 * Holds a shop customer's login, contact, address and position data, together with the user, shop,
 * branch and org the customer links to, as a bindable object for a view. Each setter stores the
 * value through SetProperty and calls RaisePropertyChanged only when that call returns true.
 * UserName is the only setter with a side effect: a changed user name is also written into Phone.
 * Position is kept both as Latitude and Longtitude strings and as a Xamarin.Essentials Location.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sShop_T_Customer: BindableBase
    {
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
        private Xamarin.Essentials.Location _location;
        private string _DeviceId;
        private Guid? _idUser;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        /// <summary>
        /// Id is a non-nullable Guid, so it always holds a value, even before it is set.
        /// </summary>
        public Guid Id
        {
            get => _id;
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public string DeviceId
        {
            get => _DeviceId;
            set
            {
                if (SetProperty(ref _DeviceId, value))
                {
                    RaisePropertyChanged(nameof(DeviceId));
                }
            }
        }
        /// <summary>
        /// IdUser has no null guard, unlike IdShop, IdBranch and IdOrg, so assigning null clears
        /// it.
        /// </summary>
        public Guid? IdUser
        {
            get => _idUser;
            set
            {
                if (SetProperty(ref _idUser, value))
                {
                    RaisePropertyChanged(nameof(IdUser));
                }
            }
        }
        public string UserName
        {
            get => _userName;
            set
            {
                if (SetProperty(ref _userName, value))
                {
                    // After a change, the new user name is copied into Phone through Phone's own
                    // setter, so Phone raises its change before UserName does. For example,
                    // setting UserName to a new value leaves Phone equal to that value. A later
                    // direct write to Phone replaces it only until UserName changes again.
                    Phone = UserName;
                    RaisePropertyChanged(nameof(UserName));
                }
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value))
                {
                    RaisePropertyChanged(nameof(Password));
                }
            }
        }
        public string Code
        {
            get => _code;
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
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged(nameof(Phone));
                }
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged(nameof(Email));
                }
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                if (SetProperty(ref _address, value))
                {
                    RaisePropertyChanged(nameof(Address));
                }
            }
        }
        /// <summary>
        /// Latitude and Longtitude are stored as strings and are not parsed, range-checked or
        /// derived from GPSLocation here.
        /// </summary>
        public string Latitude
        {
            get => _latitude;
            set
            {
                if (SetProperty(ref _latitude, value))
                {
                    RaisePropertyChanged(nameof(Latitude));
                }
            }
        }
        public string Longtitude
        {
            get => _longtitude;
            set
            {
                if (SetProperty(ref _longtitude, value))
                {
                    RaisePropertyChanged(nameof(Longtitude));
                }
            }
        }

        /// <summary>
        /// GPSLocation only stores the Location it is given; setting it does not update Latitude or
        /// Longtitude, and they do not update it.
        /// </summary>
        public Xamarin.Essentials.Location GPSLocation
        {
            get => _location;
            set
            {
                if (SetProperty(ref _location, value))
                {
                    RaisePropertyChanged(nameof(GPSLocation));
                }
            }
        }

        /// <summary>
        /// Null is ignored, so once IdShop holds a Guid it cannot be cleared back to null; IdBranch
        /// and IdOrg follow the same rule.
        /// </summary>
        public Guid? IdShop
        {
            get => _idShop;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idShop, value))
                    {
                        RaisePropertyChanged(nameof(IdShop));
                    }
                }
            }
        }
        public Guid? IdBranch
        {
            get => _idBranch;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idBranch, value))
                    {
                        RaisePropertyChanged(nameof(IdBranch));
                    }
                }
            }
        }
        public Guid? IdOrg
        {
            get => _idOrg;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idOrg, value))
                    {
                        RaisePropertyChanged(nameof(IdOrg));
                    }
                }
            }
        }
        /// <summary>
        /// ChosenCaption and ChosenColor are plain strings that a view can bind to; no format is
        /// checked here.
        /// </summary>
        public string ChosenCaption
        {
            get => _chosenCaption;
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
            get => _chosenColor;
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged(nameof(ChosenColor));
                }
            }
        }
        /// <summary>
        /// IsDisplayExtra starts false and its setter drops null, so it reads true or false and
        /// never null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _isDisplayExtra, value))
                    {
                        RaisePropertyChanged(nameof(IsDisplayExtra));
                    }
                }
            }
        }
    }

}
