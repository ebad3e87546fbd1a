/*
 * Describes one table area as a bindable object with an id, code, name, a table status number,
 * shop, branch and organization ids, and caption, color and extra-flag display fields. Each setter
 * passes the value to SetProperty and calls RaisePropertyChanged with its own name only when
 * SetProperty returns true. IdTableStatus accepts null, while IdShop, IdBranch, IdOrg and
 * IsDisplayExtra drop it.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_TableArea : BindableBase
    {
        private Guid _id;
        public Guid Id 
        { 
            get { return _id; } 
            set 
            {
                // The notification runs only when SetProperty returns true, the rule every setter
                // in this class follows.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        private string _code;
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


        private string _name;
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

        private long? _idTableStatus;
        public long? IdTableStatus 
        {
            get { return _idTableStatus; }
            set
            {
                // No HasValue check, so null is stored like any status number and replaces the
                // previous one.
                if (SetProperty(ref _idTableStatus, value))
                {
                    RaisePropertyChanged(nameof(IdTableStatus));
                }
            }
        }

        private Guid? _idShop;
        public Guid? IdShop 
        {
            get { return _idShop; } 
            set 
            {
                // HasValue short-circuits, so a null assignment never calls SetProperty: the shop
                // id, once set, can only be swapped for another id.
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
                // Same null guard as IdShop: the branch id never returns to null after its first
                // assignment.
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
        /// Defaults to "White" instead of null, matching the table model, and has no guard against
        /// a later null.
        /// </summary>
        private string _chosenColor = "White";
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
                // Starts false and drops null assignments, so this flag only ever holds true or
                // false.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
    }
}
