/*
 * Describes one table as a bindable object: its id, code and name, an area id together with an
 * area code and area name held on the table itself, availability, table and order status numbers,
 * shop, branch and organization ids, and caption, color and extra-flag display fields. Every
 * setter hands the value to SetProperty and calls RaisePropertyChanged with the property's name
 * only when SetProperty returns true. The nullable properties split into two groups: IsAvailable,
 * IdShop, IdBranch, IdOrg and IsDisplayExtra drop null, while IdTableArea, IdTableStatus and
 * IdOrderStatus accept it.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_Table : BindableBase
    {
        private Guid _id;
        public Guid Id 
        { 
            get { return _id; } 
            set 
            {
                // RaisePropertyChanged runs only when SetProperty returns true, the same rule
                // every setter below follows.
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

        /// <summary>
        /// No HasValue check, so the area id can be cleared back to null. Nothing here clears
        /// AreaCode or AreaName along with it, so a caller that detaches the table from its area
        /// must reset those two itself to keep the three consistent.
        /// </summary>
        private Guid? _idTableArea;
        public Guid? IdTableArea
        {
            get { return _idTableArea; }
            set
            {
                if (SetProperty(ref _idTableArea, value))
                {
                    RaisePropertyChanged(nameof(IdTableArea));
                }
            }
        }
        private string _areaCode;
        public string AreaCode
        {
            get { return _areaCode; }
            set
            {
                if (SetProperty(ref _areaCode, value))
                {
                    RaisePropertyChanged(nameof(AreaCode));
                }
            }
        }

        private string _areaName;
        public string AreaName
        {
            get { return _areaName; }
            set
            {
                if (SetProperty(ref _areaName, value))
                {
                    RaisePropertyChanged(nameof(AreaName));
                }
            }
        }

        /// <summary>
        /// Starts null, and the HasValue guard means it stays null only until the first true or
        /// false arrives; after that it always holds a bool. Example: initially null, set to true,
        /// then set to null, and it still reads true.
        /// </summary>
        private bool? _isAvailable;
        public bool? IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                if (value.HasValue && SetProperty(ref _isAvailable, value))
                {
                    RaisePropertyChanged(nameof(IsAvailable));
                }
            }
        }
        /// <summary>
        /// A nullable long with no guard, so null is accepted and replaces any earlier status
        /// number.
        /// </summary>
        private long? _idTableStatus;
        public long? IdTableStatus 
        {
            get { return _idTableStatus; }
            set
            {
                if (SetProperty(ref _idTableStatus, value))
                {
                    RaisePropertyChanged(nameof(IdTableStatus));
                }
            }
        }

        /// <summary>
        /// Same as IdTableStatus: no guard, so the order status number can be set to null.
        /// </summary>
        private long? _idorderstatus;
        public long? IdOrderStatus
        {
            get { return _idorderstatus; }
            set
            {
                if (SetProperty(ref _idorderstatus, value))
                {
                    RaisePropertyChanged(nameof(IdOrderStatus));
                }
            }
        }

        private Guid? _idShop;
        public Guid? IdShop 
        {
            get { return _idShop; } 
            set 
            {
                // HasValue short-circuits, so a null assignment skips SetProperty and leaves the
                // current shop id unchanged.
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
                // Same null guard as IdShop: once stored, the branch id can change but not return
                // to null.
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
        /// Starts null, with no guard, so it can be cleared at any time.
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
        /// Defaults to "White" rather than null, so a binding reads a color before anything is
        /// assigned; the setter still accepts null later.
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
                // Initialised to false, and null assignments are dropped by this check, so the
                // flag only ever holds true or false.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
    }
}
