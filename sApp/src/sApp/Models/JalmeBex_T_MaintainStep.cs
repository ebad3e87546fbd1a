/*
 * Holds one maintenance-step record as a bindable object: its key, product and phase keys, code,
 * name, image path, done flag, order, note, shop, branch and organisation keys, and display
 * fields. Each setter writes through SetProperty and calls RaisePropertyChanged with its property
 * name only when SetProperty returns true. The only defaults are the image path and two false
 * flags, and nothing is computed from other properties.
 */
using System;

namespace sApp.Models
{
    public class JalmeBex_T_MaintainStep : Mvvm.BindableBase
    {
        #region -------------------------------New Block - Var-----------------------------
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }
        private Guid? _idproduct;
        public Guid? IdProduct
        {
            get { return _idproduct; }
            set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged("IdProduct"); }
        }
        /// <summary>
        /// Key of the phase this step is filed under; the class does not check it against IdProduct
        /// or against any existing phase.
        /// </summary>
        private Guid? _idmaintainphase;
        public Guid? IdMaintainPhase
        {
            get { return _idmaintainphase; }
            set { if (SetProperty(ref _idmaintainphase, value)) RaisePropertyChanged("IdMaintainPhase"); }
        }
        private string _code;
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
        /// <summary>
        /// Defaults to "nopicture.png", so a step created without an image still has a path to
        /// show. Null or an empty string is accepted and stored.
        /// </summary>
        private string _imageURI = "nopicture.png";
        public string ImageURI
        {
            get { return _imageURI; }
            set { if (SetProperty(ref _imageURI, value)) RaisePropertyChanged("ImageURI"); }
        }
        /// <summary>
        /// Starts false and takes null without a guard, so it can hold three states: false, true or
        /// null.
        /// </summary>
        private bool? _isdone = false;
        public bool? IsDone
        {
            get { return _isdone; }
            set { if (SetProperty(ref _isdone, value)) RaisePropertyChanged("IsDone"); }
        }
        /// <summary>
        /// No range check and no check for clashes with the order of other steps.
        /// </summary>
        private long? _steporder;
        public long? StepOrder
        {
            get { return _steporder; }
            set { if (SetProperty(ref _steporder, value)) RaisePropertyChanged("StepOrder"); }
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
            // Ignores null, so the shop key cannot be cleared here; a later non-null Guid replaces
            // it.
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
                // The null check runs before SetProperty, so a null value causes no comparison and
                // no notification.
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
        /// Null-guarded and starting false, so it stays true or false throughout.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value != null) if (SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
        }
        #endregion


        /// <summary>
        /// Fields keep their initializers: ImageURI holds the placeholder path, IsDone and
        /// IsDisplayExtra are false, and the rest are null.
        /// </summary>
        public JalmeBex_T_MaintainStep() { }
    }
}
