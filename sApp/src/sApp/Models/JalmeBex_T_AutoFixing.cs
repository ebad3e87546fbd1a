/*
 * Holds one record's identifiers, texts and display choices as bindable properties, so a bound
 * view sees each change. Every setter passes the new value to SetProperty and, when that call
 * returns true, also raises PropertyChanged with the property's name. The nullable setters ignore
 * null, so once IdShop, IdBranch, IdOrg or IsDisplayExtra hold a value, they cannot be cleared
 * back to null through the property.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class JalmeBex_T_AutoFixing : BindableBase
    {
        #region Variables
        private Guid _id;
        public Guid Id
        {
            get => _id; set
            {
                // The name is raised here only when SetProperty returns true, and every setter in
                // this class repeats this pattern.
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                };
            }
        }
        private string _code;
        public string Code
        {
            get => _code; set
            {
                if (SetProperty(ref _code, value))
                {
                    RaisePropertyChanged("Code");
                };
            }
        }
        private string _name;
        public string Name
        {
            get => _name; set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged("Name");
                };
            }
        }
        private string _note;
        public string Note
        {
            get => _note; set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged("Note");
                };
            }
        }
        /// <summary>
        /// Starts as null, and the setter below accepts only non-null values, so a null here means
        /// no value was ever assigned.
        /// </summary>
        private Guid? _idShop;
        public Guid? IdShop
        {
            get => _idShop; set
            {
                // A null value is dropped here before SetProperty runs, so the field keeps its
                // previous value and no change is raised.
                if (value.HasValue && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                };
            }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get => _idBranch; set
            {
                if (value.HasValue && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                };
            }
        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get => _idOrg; set
            {
                if (value.HasValue && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                };
            }
        }
        private string _chosenCaption;
        public string ChosenCaption
        {
            get => _chosenCaption; set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged("ChosenCaption");
                };
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get => _chosenColor; set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged("ChosenColor");
                };
            }
        }
        /// <summary>
        /// Starts as false rather than null, and because the setter skips null, this property never
        /// reads null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra; set
            {
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                };
            }
        }
        #endregion
    }
}
