/*
 * Holds a code, name and note record as a bindable model that sqlite-net can store as one table
 * row, with the same caption, color and extra-display fields as IStudy_EWordToday. Setters store
 * through SetProperty and raise their own change notification only when SetProperty returns true.
 */
using SQLite;
using sApp.Mvvm;
using Xamarin.Forms;

namespace sApp.Models
{
    public class IStudy_EWordType : BindableBase
    {
        private int _id;

        /// <summary>
        /// This is the key column, filled by the database on insert. Like all columns here, it is
        /// named after the property, not the backing field.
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

        private string _code;
        public string Code
        {
            get { return _code; }
            set
            {
                if (SetProperty(ref _code, value, "Code"))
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
                if (SetProperty(ref _name, value, "Name"))
                {
                    RaisePropertyChanged("Name");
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
        /// Initialized to false rather than null. The setter ignores a null assignment and keeps
        /// the prior value.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set
            {
                // SetProperty runs only for non-null values, so IsDisplayExtra = null never
                // reaches it and raises no notification.
                if (value != null && SetProperty(ref _isDisplayExtra, value, "IsDisplayExtra"))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
