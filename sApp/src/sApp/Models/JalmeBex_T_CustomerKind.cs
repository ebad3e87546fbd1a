/*
 * Holds one bindable customer-kind record: identifier, code, name and note, three optional scope
 * identifiers, a display caption and color, and an extra-display flag. Each setter hands the new
 * value to SetProperty from BindableBase and raises a notification named after the property only
 * when that call returns true. IdShop, IdBranch, IdOrg and IsDisplayExtra reject null before
 * calling SetProperty, so they can be replaced but not cleared. The properties are independent of
 * one another and can be set in any order.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_CustomerKind : BindableBase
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
        /// Starts false; since its setter ignores null, it holds only true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public Guid Id
        {
            get => _id;
            set
            {
                // Runs only when SetProperty returns true, so reassigning the same Id raises
                // nothing from this setter.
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
                // The null check short-circuits, so SetProperty is skipped for null: a stored shop
                // Guid stays in place and no notification fires.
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
                // Same guard as IdShop: null is ignored and the branch identifier is kept.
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
                // Same guard as IdShop: the organization identifier can change to another Guid but
                // never back to null.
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
                // Null never reaches SetProperty. For example, after IsDisplayExtra = true,
                // assigning null leaves it true.
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
