/*
 * Holds one bindable department record: identifier, code, name, phone and note, three optional
 * scope identifiers, a display caption and color, and an extra-display flag. Each setter passes
 * the value to SetProperty from BindableBase and raises a notification with the property's name
 * only when that call returns true. IdShop, IdBranch, IdOrg and IsDisplayExtra ignore null, so
 * once set they cannot be cleared through their setters. Phone here is an ordinary property;
 * unlike the customer model, no other setter writes it.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_Department : BindableBase
    {
        private Guid _id;
        private string _code;
        private string _name;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _chosenCaption;
        private string _chosenColor;
        private string _phone;
        /// <summary>
        /// Starts false; the setter drops null, so the flag stays true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public Guid Id
        {
            get => _id;
            set
            {
                // The notification below fires only when SetProperty returns true; assigning the
                // value already held raises nothing more.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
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
        public string Phone
        {
            get => _phone;
            set
            {
                // Stored as the string given, with no format check; no other property in this
                // class changes it.
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged("Phone");
                }
            }
        }
        public string Note
        {
            get => _note;
            set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged("Note");
                }
            }
        }
        public Guid? IdShop
        {
            get => _idShop;
            set
            {
                // The null test comes first and short-circuits, so SetProperty is never called
                // with null: a held shop Guid is kept and no notification fires.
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
                // Same guard as IdShop: assigning null leaves the branch identifier unchanged.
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
                // Same guard as IdShop: the organization identifier can be replaced by another
                // Guid but not cleared.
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
                // Null is ignored before SetProperty. For example, once IsDisplayExtra is true,
                // assigning null keeps it true.
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
