/*
 * Holds one word entry (phonetic, note, caption, color, extra-display flag) as a bindable model
 * that sqlite-net can also store as one table row. Setters store through SetProperty and raise
 * their own change notification only when SetProperty returns true, so bound views follow edits.
 */
using SQLite;
using sApp.Mvvm;
using Xamarin.Forms;

namespace sApp.Models
{
    public class IStudy_EWordToday : BindableBase
    {
        private int _id;

        /// <summary>
        /// sqlite-net uses Id as the primary key and fills it from the database on insert. Columns
        /// take property names, so renaming a property renames its column.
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

        private string _eword;
        public string EWord
        {
            get { return _eword; }
            set
            {
                if (SetProperty(ref _eword, value, "EWord"))
                {
                    RaisePropertyChanged("EWord");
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
        /// Starts as false. The setter drops null, so once the value is true or false it cannot be
        /// set back to null; assigning null after true leaves true.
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
