/*
 * Holds one row that pairs a maintenance-work key with a maintenance-step key, as a bindable
 * object. Besides the two keys it stores the phase and step codes and names as text, an image
 * path, a done flag, a note, shop, branch and organisation keys, and display fields. Each setter
 * writes through SetProperty and calls RaisePropertyChanged with the property name only when
 * SetProperty returns true. The text fields are not looked up from the keys, so whoever fills the
 * row must set both the keys and the text.
 */
using System;
namespace sApp.Models
{
    public class JalmeBex_T_MaintainWork_MaintainStep : Mvvm.BindableBase
    {
        #region -------------------------------New Block - Var-----------------------------
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }
        /// <summary>
        /// Either key may be null; the class does not require both before the row is used.
        /// </summary>
        private Guid? _idmaintainwork;
        public Guid? IdMaintainWork
        {
            get { return _idmaintainwork; }
            set { if (SetProperty(ref _idmaintainwork, value)) RaisePropertyChanged("IdMaintainWork"); }
        }
        private Guid? _idmaintainstep;
        public Guid? IdMaintainStep
        {
            get { return _idmaintainstep; }
            set { if (SetProperty(ref _idmaintainstep, value)) RaisePropertyChanged("IdMaintainStep"); }
        }
        /// <summary>
        /// Phase code and name appear here without a phase key; they are plain strings set
        /// independently.
        /// </summary>
        private string _maintainphasecode;
        public string MaintainPhaseCode
        {
            get { return _maintainphasecode; }
            set { if (SetProperty(ref _maintainphasecode, value)) RaisePropertyChanged("MaintainPhaseCode"); }
        }
        private string _maintainphasename;
        public string MaintainPhaseName
        {
            get { return _maintainphasename; }
            set { if (SetProperty(ref _maintainphasename, value)) RaisePropertyChanged("MaintainPhaseName"); }
        }
        private string _maintainstepcode;
        public string MaintainStepCode
        {
            get { return _maintainstepcode; }
            set { if (SetProperty(ref _maintainstepcode, value)) RaisePropertyChanged("MaintainStepCode"); }
        }
        private string _maintainstepname;
        public string MaintainStepName
        {
            get { return _maintainstepname; }
            set { if (SetProperty(ref _maintainstepname, value)) RaisePropertyChanged("MaintainStepName"); }
        }
        /// <summary>
        /// Defaults to "nopicture.png" and has no null guard, so assigning null replaces the
        /// placeholder with null.
        /// </summary>
        private string _imageuri = "nopicture.png";
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged("ImageURI"); }
        }
        /// <summary>
        /// Starts false. It is this row's own flag and is not tied to IsDone on any step or work
        /// object.
        /// </summary>
        private bool? _isdone = false;
        public bool? IsDone
        {
            get { return _isdone; }
            set { if (SetProperty(ref _isdone, value)) RaisePropertyChanged("IsDone"); }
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
            // Null is dropped, so once a shop key is set only another Guid can replace it.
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
                // The null check wraps SetProperty, so null values never reach the comparison.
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
        /// Null-guarded with a false start, so it never holds null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value != null) if (SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
        }
        #endregion


        /// <summary>
        /// Only ImageURI, IsDone and IsDisplayExtra start non-null.
        /// </summary>
        public JalmeBex_T_MaintainWork_MaintainStep() { }
    }
}
