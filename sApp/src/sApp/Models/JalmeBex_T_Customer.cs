/*
 * Holds one bindable customer record: login name and password, phone, email and addresses, two
 * contact persons labeled A and B, customer-kind and province references with their codes and
 * names, coordinates kept both as strings and as a Xamarin.Essentials Location, and display
 * helpers. Each setter passes the value to SetProperty from BindableBase and raises a notification
 * with the property's name only when that call returns true. UserName is the one setter that
 * writes another property: a change copies the new user name into Phone. IdShop, IdBranch, IdOrg
 * and IsDisplayExtra ignore null, while the other nullable properties accept it.
 */
using sApp.Mvvm;
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    public class JalmeBex_T_Customer : BindableBase
    {
        private Guid _id;
        private string _userName;
        private string _password;
        private string _code;
        private string _name;
        private string _phone;
        private string _email;
        private string _address;
        /// <summary>
        /// Latitude and Longtitude are plain strings held apart from _location; no setter in this
        /// class keeps them in step with GPSLocation, so each must be assigned on its own.
        /// </summary>
        private string _latitude;
        private string _longtitude;
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Backing field for GPSLocation; it starts null until a Location is assigned.
        /// </summary>
        private Location _location;
        private string _idDevice;
        private Guid? _idUser;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _province;
        private string _shipaddress;
        private string _contactnamea;
        private string _contactphonea;
        private string _contacttitlea;
        private Guid? _idcustomerkind;
        private string _customerkindcode;
        private string _customerkindname;
        private string _contacttitleb;
        private string _contactnameb;
        private string _contactphoneb;
        private string _taxcode;
        private Guid? _idprovince;
        private string _provincecode;
        private string _provincename;
        private string _business;
        /// <summary>
        /// Nullable double: the setter accepts both null and 0 and keeps them as distinct values.
        /// </summary>
        private double? _cost;
        /// <summary>
        /// Starts false; the IsDisplayExtra setter refuses null, so it only ever holds true or
        /// false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Each new instance starts with this image name instead of null, and keeps it until
        /// ImageURI is assigned.
        /// </summary>
        private string _imageURI = "nopicture.png";
        /// <summary>
        /// Starts false, but unlike _isDisplayExtra the IsActiveUser setter accepts null, so this
        /// flag can later become null.
        /// </summary>
        private bool? _isactiveuser = false;
        public Guid Id
        {
            get => _id;
            set
            {
                // The named notification fires only when SetProperty returns true; assigning the
                // current Id again does nothing further.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        public string IdDevice
        {
            get => _idDevice;
            set
            {
                if (SetProperty(ref _idDevice, value))
                {
                    RaisePropertyChanged("IdDevice");
                }
            }
        }
        public Guid? IdUser
        {
            get => _idUser;
            set
            {
                // No null guard here, unlike IdShop below: assigning null clears the stored user
                // identifier.
                if (SetProperty(ref _idUser, value))
                {
                    RaisePropertyChanged("IdUser");
                }
            }
        }
        public Guid? IdCustomerKind
        {
            get => _idcustomerkind;
            set
            {
                // Setting the kind identifier does not change CustomerKindCode or
                // CustomerKindName; those are assigned separately.
                if (SetProperty(ref _idcustomerkind, value))
                {
                    RaisePropertyChanged("IdCustomerKind");
                }
            }
        }
        public Guid? IdProvince
        {
            get => _idprovince;
            set
            {
                // Accepts null; ProvinceCode, ProvinceName and Province are not updated when this
                // identifier changes.
                if (SetProperty(ref _idprovince, value))
                {
                    RaisePropertyChanged("IdProvince");
                }
            }
        }
        public string ImageURI
        {
            get => _imageURI;
            set
            {
                // Assigning null replaces the "nopicture.png" default, and the setter does not
                // restore it.
                if (SetProperty(ref _imageURI, value))
                {
                    RaisePropertyChanged("ImageURI");
                }
            }
        }
        public string UserName
        {
            get => _userName;
            set
            {
                // The copy runs in one direction only. For example, UserName = "abc" sets Phone to
                // "abc"; setting Phone to "xyz" afterwards leaves UserName at "abc", so the two
                // can differ.
                if (SetProperty(ref _userName, value))
                {
                    // Phone is written before the UserName notification is raised, so a listener
                    // on UserName already sees the matching Phone. The copy goes through the Phone
                    // setter, which raises its own notification when Phone changes.
                    Phone = UserName;
                    RaisePropertyChanged("UserName");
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
                    RaisePropertyChanged("Password");
                }
            }
        }
        public bool? IsActiveUser
        {
            get => _isactiveuser;
            set
            {
                // Accepts null, so the flag can hold true, false or null.
                if (SetProperty(ref _isactiveuser, value))
                {
                    RaisePropertyChanged("IsActiveUser");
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
                    RaisePropertyChanged("Code");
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
                    RaisePropertyChanged("Name");
                }
            }
        }
        public double? Cost
        {
            get => _cost;
            set
            {
                // Null and 0 are both accepted and stored as given, with no range check.
                if (SetProperty(ref _cost, value))
                {
                    RaisePropertyChanged("Cost");
                }
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                // The UserName setter also writes here after each user-name change, so a Phone set
                // directly is overwritten the next time UserName changes.
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged("Phone");
                }
            }
        }
        public string TaxCode
        {
            get => _taxcode;
            set
            {
                if (SetProperty(ref _taxcode, value))
                {
                    RaisePropertyChanged("TaxCode");
                }
            }
        }
        public string Business
        {
            get => _business;
            set
            {
                if (SetProperty(ref _business, value))
                {
                    RaisePropertyChanged("Business");
                }
            }
        }
        public string CustomerKindCode
        {
            get => _customerkindcode;
            set
            {
                if (SetProperty(ref _customerkindcode, value))
                {
                    RaisePropertyChanged("CustomerKindCode");
                }
            }
        }
        public string CustomerKindName
        {
            get => _customerkindname;
            set
            {
                if (SetProperty(ref _customerkindname, value))
                {
                    RaisePropertyChanged("CustomerKindName");
                }
            }
        }
        public string ProvinceCode
        {
            get => _provincecode;
            set
            {
                if (SetProperty(ref _provincecode, value))
                {
                    RaisePropertyChanged("ProvinceCode");
                }
            }
        }
        public string ProvinceName
        {
            get => _provincename;
            set
            {
                if (SetProperty(ref _provincename, value))
                {
                    RaisePropertyChanged("ProvinceName");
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
                    RaisePropertyChanged("Email");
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
                    RaisePropertyChanged("Address");
                }
            }
        }
        public string Province
        {
            get => _province;
            set
            {
                if (SetProperty(ref _province, value))
                {
                    RaisePropertyChanged("Province");
                }
            }
        }
        public string ContactNameA
        {
            get => _contactnamea;
            set
            {
                if (SetProperty(ref _contactnamea, value))
                {
                    RaisePropertyChanged("ContactNameA");
                }
            }
        }
        public string ContactPhoneA
        {
            get => _contactphonea;
            set
            {
                if (SetProperty(ref _contactphonea, value))
                {
                    RaisePropertyChanged("ContactPhoneA");
                }
            }
        }
        public string ContactTitleA
        {
            get => _contacttitlea;
            set
            {
                if (SetProperty(ref _contacttitlea, value))
                {
                    RaisePropertyChanged("ContactTitleA");
                }
            }
        }
        public string ContactNameB
        {
            get => _contactnameb;
            set
            {
                if (SetProperty(ref _contactnameb, value))
                {
                    RaisePropertyChanged("ContactNameB");
                }
            }
        }
        public string ContactPhoneB
        {
            get => _contactphoneb;
            set
            {
                if (SetProperty(ref _contactphoneb, value))
                {
                    RaisePropertyChanged("ContactPhoneB");
                }
            }
        }
        public string ContactTitleB
        {
            get => _contacttitleb;
            set
            {
                if (SetProperty(ref _contacttitleb, value))
                {
                    RaisePropertyChanged("ContactTitleB");
                }
            }
        }
        public string Latitude
        {
            get => _latitude;
            set
            {
                // Stored exactly as the string given; no parsing or range check on the coordinate
                // happens here.
                if (SetProperty(ref _latitude, value))
                {
                    RaisePropertyChanged("Latitude");
                }
            }
        }
        public string ShipAddress
        {
            get => _shipaddress;
            set
            {
                if (SetProperty(ref _shipaddress, value))
                {
                    RaisePropertyChanged("ShipAddress");
                }
            }
        }
        public string Longtitude
        {
            get => _longtitude;
            set
            {
                // Like Latitude, the string is stored as given, with no conversion to a number.
                if (SetProperty(ref _longtitude, value))
                {
                    RaisePropertyChanged("Longtitude");
                }
            }
        }
        public Location GPSLocation
        {
            get => _location;
            set
            {
                // Replacing the Location does not update the Latitude or Longtitude strings.
                if (SetProperty(ref _location, value))
                {
                    RaisePropertyChanged("GPSLocation");
                }
            }
        }
        public Guid? IdShop
        {
            get => _idShop;
            set
            {
                // Null is dropped before SetProperty is called, so an existing shop identifier
                // cannot be cleared through this setter; only a non-null Guid can replace it.
                if (value != null && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                }
            }
        }
        public Guid? IdBranch
        {
            get => _idBranch;
            set
            {
                // Same null guard as IdShop: assigning null leaves the branch identifier
                // unchanged.
                if (value != null && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                }
            }
        }
        public Guid? IdOrg
        {
            get => _idOrg;
            set
            {
                // Same null guard as IdShop: the organization identifier can be replaced but not
                // cleared.
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }
        public string ChosenCaption
        {
            get => _chosenCaption;
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged("ChosenCaption");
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
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                // Null is dropped here, which keeps the flag at its initial false or a later true
                // or false.
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
