/*
 * Holds a product type's code, name and note, its shop, branch and org ids and its display fields
 * as a bindable model. Each setter stores its value through BindableBase.SetProperty and calls
 * RaisePropertyChanged for that property only when SetProperty returns true. Id is a long that
 * sqlite-net treats as the auto-incremented primary key.
 */
using sApp.Mvvm;
using SQLite;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_ProductType : BindableBase
    {
        private long _id;
        private string _code;
        private string _name;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;

        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Starts false, and the setter below drops null, so IsDisplayExtra never reads null.
        /// </summary>
        private bool? _isDisplayExtra = false;

        /// <summary>
        /// With AutoIncrement on an integer key, sqlite-net assigns Id when a row is inserted, so a
        /// new object can leave Id at 0 before insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged(nameof(Id)); }
        }

        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) RaisePropertyChanged(nameof(Code)); }
        }

        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged(nameof(Name)); }
        }

        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged(nameof(Note)); }
        }

        public Guid? IdShop
        {
            get { return _idShop; }
            // A null value stops the condition before SetProperty runs. If IdShop is set to G and
            // then to null, it still reads G; IdBranch and IdOrg below behave the same way.
            set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged(nameof(IdShop)); }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged(nameof(IdBranch)); }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged(nameof(IdOrg)); }
        }

        public string ChosenCaption
        {
            get => _chosenCaption;
            set
            {
                // ChosenCaption and ChosenColor have no null guard, so null is stored like any
                // other value.
                if (SetProperty(ref _chosenCaption, value))
                    RaisePropertyChanged(nameof(ChosenCaption));
            }
        }

        public string ChosenColor
        {
            get => _chosenColor;
            set
            {
                if (SetProperty(ref _chosenColor, value))
                    RaisePropertyChanged(nameof(ChosenColor));
            }
        }

        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                    RaisePropertyChanged(nameof(IsDisplayExtra));
            }
        }
    }
}
