/*
 * Holds a user account record for binding. Each property writes its private field through
 * SetProperty from BindableBase and calls RaisePropertyChanged with its name only when SetProperty
 * returns true. The record links to a staff member, a customer, a vendor and a user group as Guid?
 * ids, and also holds the customer and user group as display strings that this class never fills
 * from those ids. Every Guid? setter and the IsDisplayExtra setter ignore null, so those values
 * cannot be cleared through their properties, while each string property accepts null.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sShop_T_User : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Password is held as an ordinary string and goes through the same SetProperty and
        /// notification path as Name or Phone.
        /// </summary>
        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                if (SetProperty(ref _password, value))
                {
                    RaisePropertyChanged("Password");
                }
            }
        }
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged("Phone");
                }
            }
        }
        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged("Email");
                }
            }
        }
        /// <summary>
        /// UserType is free text here, and nothing in this class limits which values it may take.
        /// </summary>
        private string _userType;
        public string UserType
        {
            get { return _userType; }
            set
            {
                if (SetProperty(ref _userType, value))
                {
                    RaisePropertyChanged("UserType");
                }
            }
        }
        private Guid? _idStaff;
        public Guid? IdStaff
        {
            get { return _idStaff; }
            set
            {
                // A null value short-circuits the test, so IdStaff keeps its earlier Guid and
                // raises nothing. IdCustomer, IdVendor and IdUserGroup below behave the same way.
                if (value != null && SetProperty(ref _idStaff, value))
                {
                    RaisePropertyChanged("IdStaff");
                }
            }
        }
        private Guid? _idCustomer;
        public Guid? IdCustomer
        {
            get { return _idCustomer; }
            set
            {
                if (value != null && SetProperty(ref _idCustomer, value))
                {
                    RaisePropertyChanged("IdCustomer");
                }
            }
        }
        private Guid? _idVendor;
        public Guid? IdVendor
        {
            get { return _idVendor; }
            set
            {
                if (value != null && SetProperty(ref _idVendor, value))
                {
                    RaisePropertyChanged("IdVendor");
                }
            }
        }
        private Guid? _idUserGroup;
        public Guid? IdUserGroup
        {
            get { return _idUserGroup; }
            set
            {
                if (value != null && SetProperty(ref _idUserGroup, value))
                {
                    RaisePropertyChanged("IdUserGroup");
                }
            }
        }
        /// <summary>
        /// Customer text is separate from IdCustomer. Setting the id does not update this name, and
        /// this string accepts null while the id does not.
        /// </summary>
        private string _customer;
        public string Customer
        {
            get { return _customer; }
            set
            {
                if (SetProperty(ref _customer, value))
                {
                    RaisePropertyChanged("Customer");
                }
            }
        }
        /// <summary>
        /// Like Customer, UserGroup is independent of IdUserGroup and is not refreshed when the id
        /// changes.
        /// </summary>
        private string _userGroup;
        public string UserGroup
        {
            get { return _userGroup; }
            set
            {
                if (SetProperty(ref _userGroup, value))
                {
                    RaisePropertyChanged("UserGroup");
                }
            }
        }
        #region Extra
        /// <summary>
        /// Caption and colour take null, unlike the guarded ids.
        /// </summary>
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// IsDisplayExtra starts as false. Because null is ignored, it can only move between true
        /// and false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
        /// <summary>
        /// IdBranch sits inside the Extra region but uses the same null guard as the other ids, and
        /// IdOrg below does too. Assigning null to either keeps the stored Guid.
        /// </summary>
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set
            {
                if (value != null && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                }
            }
        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }
        #endregion
    }
}
