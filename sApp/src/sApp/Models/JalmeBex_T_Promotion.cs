/*
 * Stores promotion header fields as a bindable model. Each setter writes its value through
 * BindableBase.SetProperty and calls RaisePropertyChanged for that property only when SetProperty
 * returns true. Dates come in pairs of a nullable DateTime and a separate string, and no setter
 * keeps a pair in step. The setters accept StartDate and FinishDate in either order, and
 * IsAvailable is set on its own, with no link to those dates.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    /// <summary>
    /// Header of a promotion: its code and name, creator, validity window and availability. The
    /// product lines it covers are in JalmeBex_T_PromotionDetail and are grouped with this header by
    /// JalmeBex_T_PromotionList.
    /// </summary>
    public class JalmeBex_T_Promotion : BindableBase
    {
        private Guid _id;
        private string _code;
        private string _name;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Starts false, but the IsAvailable setter has no null guard, so a later assignment can
        /// make it read null.
        /// </summary>
        private bool? _isavailable = false;

        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// A non-nullable Guid, so unlike the nullable shop, branch and org ids it always holds
        /// some value, and its setter accepts any Guid.
        /// </summary>
        private Guid _idcreationperson;
        private DateTime? _creationdate;
        /// <summary>
        /// Separate from _creationdate; setting CreationDate does not refresh CreationDateEx, and
        /// the same holds for the start and finish pairs.
        /// </summary>
        private string _creationdateex;
        /// <summary>
        /// StartDate and FinishDate are stored as given; no setter compares them, so a FinishDate
        /// earlier than StartDate is kept without complaint.
        /// </summary>
        private DateTime? _startdate;
        private string _startdateex;
        private DateTime? _finishdate;
        private string _finishdateex;

        /// <summary>
        /// Makes Id the primary key of the table that sqlite-net builds for this type.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged(nameof(Id)); }
        }

        public Guid IdCreationPerson
        {
            get { return _idcreationperson; }
            set { if (SetProperty(ref _idcreationperson, value)) RaisePropertyChanged(nameof(IdCreationPerson)); }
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

        public DateTime? CreationDate
        {
            get { return _creationdate; }
            set { if (SetProperty(ref _creationdate, value)) RaisePropertyChanged(nameof(CreationDate)); }
        }

        public string CreationDateEx
        {
            get { return _creationdateex; }
            set { if (SetProperty(ref _creationdateex, value)) RaisePropertyChanged(nameof(CreationDateEx)); }
        }

        public DateTime? StartDate
        {
            get { return _startdate; }
            set { if (SetProperty(ref _startdate, value)) RaisePropertyChanged(nameof(StartDate)); }
        }

        public string StartDateEx
        {
            get { return _startdateex; }
            set { if (SetProperty(ref _startdateex, value)) RaisePropertyChanged(nameof(StartDateEx)); }
        }

        public DateTime? FinishDate
        {
            get { return _finishdate; }
            set { if (SetProperty(ref _finishdate, value)) RaisePropertyChanged(nameof(FinishDate)); }
        }

        public string FinishDateEx
        {
            get { return _finishdateex; }
            set { if (SetProperty(ref _finishdateex, value)) RaisePropertyChanged(nameof(FinishDateEx)); }
        }

        public bool? IsAvailable
        {
            get { return _isavailable; }
            set { if (SetProperty(ref _isavailable, value)) RaisePropertyChanged(nameof(IsAvailable)); }
        }

        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged(nameof(Note)); }
        }

        public Guid? IdShop
        {
            get { return _idShop; }
            // A null value stops the condition before SetProperty runs, so IdShop keeps its last
            // value. If IdShop is set to G and then to null, it still reads G; IdBranch and IdOrg
            // follow the same rule.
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
                // ChosenCaption and ChosenColor accept null and store it.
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
                // Together with the false start value, this guard means IsDisplayExtra never reads
                // null.
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                    RaisePropertyChanged(nameof(IsDisplayExtra));
            }
        }
    }
}
