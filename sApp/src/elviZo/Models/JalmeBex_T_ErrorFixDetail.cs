/*
 * Holds a code, name, image, completion flag and note under its own Id plus a non-nullable
 * IdErrorFix key. Every setter uses the same SetProperty-then-RaisePropertyChanged pattern as
 * JalmeBex_T_ErrorFix.
 */
using System;
using SQLite;


namespace elviZo.Models
{
	public class JalmeBex_T_ErrorFixDetail : BindableBase
	{
        /// <summary>
        /// ImageURI starts as "nopicture.png" and IsCompleted as false, so both have values on a
        /// new instance; both setters still accept null.
        /// </summary>
        private string _imageuri = "nopicture.png";
        private bool? _iscompleted = false;
        private string _chosenCaption;
		/// <summary>
		/// Unlike in JalmeBex_T_ErrorFix, _chosenColor and _isDisplayExtra have no initializers
		/// here, so they start as null.
		/// </summary>
		private string _chosenColor;
		private bool? _isDisplayExtra;
		private Guid _id;
		/// <summary>
		/// IdErrorFix is a plain Guid, so unlike IdShop, IdBranch and IdOrg it can never be null.
		/// </summary>
		private Guid _iderrorfix;
		private string _code;
		private string _name;
		private string _note;
		private Guid? _idShop;
		private Guid? _idBranch;
		private Guid? _idOrg;

		public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }
        public Guid IdErrorFix
        {
            get { return _iderrorfix; }
            set { if (SetProperty(ref _iderrorfix, value)) RaisePropertyChanged("IdErrorFix"); }
        }

        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); }
        }

        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); }
        }
        public string ImageURI
        {
            get { return _imageuri; }
            set { if (SetProperty(ref _imageuri, value)) RaisePropertyChanged("ImageURI"); }
        }

        public bool? IsCompleted
        {
            get { return _iscompleted; }
            set { if (SetProperty(ref _iscompleted, value)) RaisePropertyChanged("IsCompleted"); }
        }

        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); }
        }

        /// <summary>
        /// As in JalmeBex_T_ErrorFix, null is ignored here and in IdBranch and IdOrg, so once set
        /// these keys keep a value.
        /// </summary>
        public Guid? IdShop
        {
            get { return _idShop; }
            set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); }
        }

		public string ChosenCaption
		{
			get { return _chosenCaption; }
			set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); }
        }

		public string ChosenColor
		{
			get { return _chosenColor; }
			set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); }
		}

		public bool? IsDisplayExtra
		{
			get { return _isDisplayExtra; }
			// IsDisplayExtra starts as null but, once given true or false, can never return to
			// null through this setter.
			set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
		}
	}
}
