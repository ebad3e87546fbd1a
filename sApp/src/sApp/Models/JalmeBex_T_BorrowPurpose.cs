/*
 * Holds one bindable borrow-purpose record: an identifier, code, name and note, three optional
 * scope identifiers, a display caption and color, and an extra-display flag. Each setter passes
 * the new value to SetProperty from BindableBase and raises a notification carrying the property's
 * own name only when that call returns true. IdShop, IdBranch, IdOrg and IsDisplayExtra check for
 * null before anything else, so once they hold a value they cannot be cleared through their
 * setters. No property reads or writes another, so properties can be assigned in any order.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_BorrowPurpose : BindableBase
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
        /// <summary>
        /// Starts as false rather than null; because the setter drops null, the flag stays a plain
        /// true or false for the object's whole life.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public Guid Id
        {
            get => _id;
            set
            {
                // The named notification fires only when SetProperty returns true, so assigning
                // the value already held raises nothing from this setter.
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
                // The null check runs first and short-circuits, so SetProperty is never called for
                // null: a field holding some Guid keeps it and no notification is raised. A null
                // field changes only when a non-null Guid arrives.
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
                // Same guard as IdShop: null is ignored and the branch identifier stays as it was.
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
                // Same guard as IdShop: null never reaches SetProperty, so the stored organization
                // identifier cannot be cleared here.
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
                // Null is dropped before SetProperty. For example, after IsDisplayExtra = true,
                // assigning null leaves true in place and raises nothing.
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
