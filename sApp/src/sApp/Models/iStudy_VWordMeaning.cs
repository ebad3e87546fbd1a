/*
 * Models one meaning of a VWord as a bindable row for sqlite-net. It links to a word and a word
 * type by nullable integer ids, and also keeps their text (VWord, VWordType) beside the meaning, a
 * sample and a note. Nothing in the class ties IdVWord to VWord or IdVWordType to VWordType, so
 * callers must keep each id and its text in agreement. Setters store through SetProperty and raise
 * a notification themselves when it returns true.
 */
using SQLite;
using sApp.Mvvm;
using Xamarin.Forms;

namespace sApp.Models
{
    public class IStudy_VWordMeaning : BindableBase
    {
        private int _id;

        /// <summary>
        /// Primary key that the database assigns on insert; unlike the two id references below, it
        /// is not nullable.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id
        {
            get { return _id; }
            set
            {
                if (SetProperty(ref _id, value, "Id"))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Nullable, so a meaning can be stored with no linked word; null and 0 are distinct values
        /// here. No constraint is declared, so the database does not check that the id exists.
        /// </summary>
        private int? _ideword;

        public int? IdVWord
        {
            get { return _ideword; }
            set
            {
                if (SetProperty(ref _ideword, value, "IdVWord"))
                {
                    RaisePropertyChanged("IdVWord");
                }
            }
        }

        /// <summary>
        /// Follows the same nullable reference pattern as IdVWord, holding a word type by id.
        /// </summary>
        private int? _idewordType;

        public int? IdVWordType
        {
            get { return _idewordType; }
            set
            {
                if (SetProperty(ref _idewordType, value, "IdVWordType"))
                {
                    RaisePropertyChanged("IdVWordType");
                }
            }
        }

        /// <summary>
        /// The field names use an e prefix while the properties use V; columns follow the property
        /// names.
        /// </summary>
        private string _eword;
        public string VWord
        {
            get { return _eword; }
            set
            {
                if (SetProperty(ref _eword, value, "VWord"))
                {
                    RaisePropertyChanged("VWord");
                }
            }
        }

        private string _phonetic;
        public string Phonetic
        {
            get { return _phonetic; }
            set
            {
                if (SetProperty(ref _phonetic, value, "Phonetic"))
                {
                    RaisePropertyChanged("Phonetic");
                }
            }
        }

        private string _ewordtype;
        public string VWordType
        {
            get { return _ewordtype; }
            set
            {
                if (SetProperty(ref _ewordtype, value, "VWordType"))
                {
                    RaisePropertyChanged("VWordType");
                }
            }
        }

        private string _ewordmeaning;
        public string VWordMeaning
        {
            get { return _ewordmeaning; }
            set
            {
                if (SetProperty(ref _ewordmeaning, value, "VWordMeaning"))
                {
                    RaisePropertyChanged("VWordMeaning");
                }
            }
        }

        private string _sample;
        public string Sample
        {
            get { return _sample; }
            set
            {
                if (SetProperty(ref _sample, value, "Sample"))
                {
                    RaisePropertyChanged("Sample");
                }
            }
        }

        private string _note;
        public string Note
        {
            get { return _note; }
            set
            {
                if (SetProperty(ref _note, value, "Note"))
                {
                    RaisePropertyChanged("Note");
                }
            }
        }

        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value, "ChosenCaption"))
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
                if (SetProperty(ref _chosenColor, value, "ChosenColor"))
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }

        /// <summary>
        /// Starts as false. The setter ignores null, so after true then null the value is still
        /// true and no notification fires.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value, "IsDisplayExtra"))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }

    }
}
