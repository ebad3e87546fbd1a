/*
 * Holds one kind record as a bindable object, with a key, code, name, note, shop, branch and
 * organisation keys, and display fields. Each setter calls RaisePropertyChanged with its property
 * name only after SetProperty returns true.
 */
using System;
namespace sApp.Models
{
    public class JalmeBex_T_MaterialKind : Mvvm.BindableBase
    {
        #region -------------------------------New Block - Var-----------------------------
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }
        private string _code;
        /// <summary>
        /// Code and name are not checked here for uniqueness or emptiness.
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); }
        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // A null assignment is dropped, keeping the previous key.
            set { if (value != null) if (SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); }
        }

        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value != null) if (SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); }
        }


        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                // Null never reaches SetProperty, so no change event is raised for it.
                if (value != null)
                    if (SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg");
            }
        }

        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                    RaisePropertyChanged("ChosenCaption");
            }
        }
        /// <summary>
        /// No null guard, so null replaces the color text.
        /// </summary>
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                    RaisePropertyChanged("ChosenColor");
            }
        }

        /// <summary>
        /// Initialised false and null-guarded, so it is always true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value != null) if (SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
        }
        #endregion


        /// <summary>
        /// Fields start null apart from IsDisplayExtra, which is false.
        /// </summary>
        public JalmeBex_T_MaterialKind() { }
    }
}
