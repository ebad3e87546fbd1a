/*
 * Models one VWord entry with phonetic, type and meaning text plus display fields; it is bindable
 * for views and mappable by sqlite-net as one table row. Unlike IStudy_VWordMeaning, it holds type
 * and meaning as plain strings rather than numeric ids. Setters go through SetProperty, then raise
 * their own notification only when SetProperty reports a change.
 */
using SQLite;
using sApp.Mvvm;
using Xamarin.Forms;

namespace sApp.Models
{
    public class IStudy_VWord : BindableBase
    {
        private int _id;

        /// <summary>
        /// sqlite-net uses Id as the primary key and lets the database fill it when a row is
        /// inserted.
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
        /// The backing field names (_eword, _ewordtype, _ewordmeaning) differ from their
        /// properties. sqlite-net maps columns from the property names VWord, VWordType and
        /// VWordMeaning, so only property renames change the schema.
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
        /// Starts as false. Null assignments are skipped by the check below, so the value stays
        /// true or false once set; null after false leaves false.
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
