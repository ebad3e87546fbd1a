/*
 * Holds a dining table record for binding. Each property writes its private field through
 * SetProperty from BindableBase and calls RaisePropertyChanged with its name only when that call
 * returns true. The record carries both ids and display text for the table's status and area, and
 * nothing in the class ties an id to its text. Several setters ignore null: the Guid? ids, the
 * bool? flags and also the TableArea string. Those values can be filled or changed but not cleared
 * through their properties.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sShop_T_Table : BindableBase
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
        private string _code;
        public string Code
        {
            get { return _code; }
            set
            {
                if (SetProperty(ref _code, value))
                {
                    RaisePropertyChanged("Code");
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
        /// IdTableStatus is a nullable long with no null guard, unlike the Guid? ids below, so it
        /// can be set back to null.
        /// </summary>
        private long? _idTableStatus;
        public long? IdTableStatus
        {
            get { return _idTableStatus; }
            set
            {
                if (SetProperty(ref _idTableStatus, value))
                {
                    RaisePropertyChanged("IdTableStatus");
                }
            }
        }
        /// <summary>
        /// TableStatus text is kept apart from IdTableStatus, and changing one does not update the
        /// other in this class.
        /// </summary>
        private string _tableStatus;
        public string TableStatus
        {
            get { return _tableStatus; }
            set
            {
                if (SetProperty(ref _tableStatus, value))
                {
                    RaisePropertyChanged("TableStatus");
                }
            }
        }
        /// <summary>
        /// IsAvailable begins as true, so a new table reads as available before anything is
        /// assigned. The null guard then keeps it from ever becoming null.
        /// </summary>
        private bool? _isAvailable = true;
        public bool? IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                if (value != null && SetProperty(ref _isAvailable, value))
                {
                    RaisePropertyChanged("IsAvailable");
                }
            }
        }
        private string _status;
        public string Status
        {
            get { return _status; }
            set
            {
                if (SetProperty(ref _status, value))
                {
                    RaisePropertyChanged("Status");
                }
            }
        }
        private Guid? _idTableArea;
        public Guid? IdTableArea
        {
            get { return _idTableArea; }
            set
            {
                // Null is dropped before SetProperty runs, so an area id, once assigned, can be
                // replaced by another Guid but not removed.
                if (value != null && SetProperty(ref _idTableArea, value))
                {
                    RaisePropertyChanged("IdTableArea");
                }
            }
        }
        private string _tableArea;
        public string TableArea
        {
            get { return _tableArea; }
            set
            {
                // This is the only string setter in the class with a null guard. Null is ignored,
                // but an empty string still passes to SetProperty.
                if (value != null && SetProperty(ref _tableArea, value))
                {
                    RaisePropertyChanged("TableArea");
                }
            }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            set
            {
                // IdShop, IdBranch and IdOrg share the same guard. Assigning null to any of them
                // leaves the earlier Guid in place and raises no notification.
                if (value != null && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                }
            }
        }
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
        #region Extra
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                // ChosenCaption and ChosenColor have no null guard and can be cleared.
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
        /// IsDisplayExtra starts as false. Null assignments are ignored, so it only ever holds true
        /// or false.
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
        #endregion
    }
}
