/*
 * Groups a customer kind name, a store's name, address and phone, a specific-customer flag, shop,
 * branch and organization ids, and caption, color and extra-flag display fields in one bindable
 * object. Each setter passes the value to SetProperty and calls RaisePropertyChanged with its own
 * name only when SetProperty returns true. The nullable properties differ in how they treat null:
 * IdShop, IdBranch, IdOrg and IsDisplayExtra drop it, while IsSpecificCustomer stores it.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_SystemInfo : BindableBase
    {
        private Guid _id;
        public Guid Id {
            get { return _id; }
            set
            {
                // The notification below runs only when SetProperty returns true; every later
                // setter in this class follows the same rule.
                if (SetProperty(ref _id, value))
                {

                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private string _customerkindName;
        public string CustomerKindName
        {
            get { return _customerkindName; }
            set
            {
                if (SetProperty(ref _customerkindName, value))
                {

                    RaisePropertyChanged(nameof(CustomerKindName));
                }
            }
        }
        private string _storeName;
        public string StoreName
        {
            get { return _storeName; }
            set
            {
                if (SetProperty(ref _storeName, value))
                {

                    RaisePropertyChanged(nameof(StoreName));
                }
            }
        }
        private string _storeAddress;
        public string StoreAddress
        {
            get { return _storeAddress; }
            set
            {
                if (SetProperty(ref _storeAddress, value))
                {

                    RaisePropertyChanged(nameof(StoreAddress));
                }
            }
        }
        private string _storePhone;
        public string StorePhone
        {
            get { return _storePhone; }
            set
            {
                if (SetProperty(ref _storePhone, value))
                {

                    RaisePropertyChanged(nameof(StorePhone));
                }
            }
        }

        /// <summary>
        /// Starts at false but, unlike IsDisplayExtra, has no HasValue check. A null assignment
        /// therefore goes through SetProperty like any other value and can be stored, so code
        /// reading this property has to handle true, false and null.
        /// </summary>
        private bool? _isSpecificCustomer = false;
        public bool? IsSpecificCustomer
        {
            get { return _isSpecificCustomer; }
            set 
            {
                if (SetProperty(ref _isSpecificCustomer, value))
                {

                    RaisePropertyChanged(nameof(IsSpecificCustomer));
                }
            }

        }

      

        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            set
            {
                // The HasValue test short-circuits, so a null assignment is ignored without
                // calling SetProperty. Example: after setting shop S, assigning null leaves S and
                // raises no notification.
                if (value.HasValue && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged(nameof(IdShop));
                }
            }
        }

        private Guid? _idBranch;
        public Guid? IdBranch 
        {
            get { return _idBranch; }
            set
            {
                // Same null guard as IdShop: the branch id can change to another id but never
                // returns to null.
                if (value.HasValue && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged(nameof(IdBranch));
                }
            }
        }

        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                // Same null guard: IdOrg keeps its last non-null id.
                if (value.HasValue && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged(nameof(IdOrg));
                }
            }
        }

        /// <summary>
        /// Starts null and accepts null again later, since no guard is applied here.
        /// </summary>
        private string _chosenCaption = null;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged(nameof(ChosenCaption));
                }
            }
        }

        /// <summary>
        /// Starts null, with no guard, like ChosenCaption.
        /// </summary>
        private string _chosenColor = null;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged(nameof(ChosenColor));
                }
            }
        }

        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                // Initialised to false, and null assignments are dropped here, so this property
                // only ever holds true or false.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
    }
}
