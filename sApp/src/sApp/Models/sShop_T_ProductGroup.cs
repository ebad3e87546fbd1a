/*
 * Holds a product group's bindable code, name, selection display values and shop, branch and org
 * ids. Each setter stores through SetProperty and raises a named notification only when that call
 * returns true. The three id setters and IsDisplayExtra ignore null writes, so those values can be
 * changed but never cleared through their properties. Because IsDisplayExtra starts at false, it
 * never reads as null.
 */
using System;

namespace sApp.Models
{
    public class sShop_T_ProductGroup : sApp.Mvvm.BindableBase
    {
        private Guid _id;
        private string _code;
        private string _name;
        private string _chosenCaption;
        private string _chosenColor;
        private bool? _isDisplayExtra = false;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public string Code
        {
            get { return _code; }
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
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        public Guid? IdShop
        {
            get { return _idShop; }
            set
            {
                // HasValue is checked before SetProperty, so a null write makes no call, raises no
                // notification, and leaves the previous id in place.
                if (value.HasValue && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged(nameof(IdShop));
                }
            }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set
            {
                if (value.HasValue && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged(nameof(IdBranch));
                }
            }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                if (value.HasValue && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged(nameof(IdOrg));
                }
            }
        }

        /// <summary>
        /// ChosenCaption and ChosenColor have no null guard, unlike the ids, so writing null clears
        /// them.
        /// </summary>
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

        public bool? IsDisplayExtra
        {
            get
            {
                return _isDisplayExtra;
            }
            set
            {
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
    }
}
