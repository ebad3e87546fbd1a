/*
 * Four bindable record classes that sqlite-net can map to tables, each keyed by an integer Id that
 * the database assigns. Each holds a word's text, phonetic, type, meaning and a note, plus
 * ChosenCaption, ChosenColor and IsDisplayExtra. Every setter stores its value through the
 * BindableBase SetProperty helper and raises PropertyChanged again for its own property name only
 * when that helper returns true. The classes share no state and do not call each other.
 */
using SQLite;
using sApp.Mvvm;

namespace sApp.Models
{
    /// <summary>
    /// eWord详细：系统的英语单词
    /// </summary>
    public class IStudy_EWord : BindableBase
    {
        /// <summary>
        /// Backing field for Id. On a new object that has not been saved it holds the int default
        /// 0.
        /// </summary>
        private int _id;
        /// <summary>
        /// PrimaryKey with AutoIncrement lets SQLite choose the key when the row is inserted, so a
        /// new word does not need an Id picked by the caller. The same key pair is used on all four
        /// classes in this file.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _eword;
        /// <summary>
        /// Every property in this file uses this setter shape: SetProperty gets the backing field
        /// by ref and the new value, and only a true result leads to the extra RaisePropertyChanged
        /// call. When it returns false, this setter raises nothing further.
        /// </summary>
        public string EWord { get => _eword; set { if (SetProperty(ref _eword, value)) { RaisePropertyChanged(nameof(EWord)); } } }

        private string _phonetic;
        public string Phonetic { get => _phonetic; set { if (SetProperty(ref _phonetic, value)) { RaisePropertyChanged(nameof(Phonetic)); } } }

        private string _ewordtype;
        public string EWordType { get => _ewordtype; set { if (SetProperty(ref _ewordtype, value)) { RaisePropertyChanged(nameof(EWordType)); } } }

        private string _ewordmeaning;
        public string EWordMeaning { get => _ewordmeaning; set { if (SetProperty(ref _ewordmeaning, value)) { RaisePropertyChanged(nameof(EWordMeaning)); } } }


        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        /// <summary>
        /// ChosenCaption and ChosenColor are plain strings with no format or range check. Any text,
        /// including null, is passed straight to SetProperty.
        /// </summary>
        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        /// <summary>
        /// IsDisplayExtra starts as false, and the setter tests value.HasValue before calling
        /// SetProperty. Because &amp;&amp; short-circuits, assigning null is dropped and the old
        /// true or false stays, so after construction the property never reads null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }
    }

    /// <summary>
    /// eWordFavorite详细：用户自己收藏的英语单词
    /// </summary>
    public class IStudy_EWordFavorite : BindableBase
    {
        /// <summary>
        /// IStudy_EWordFavorite repeats IStudy_EWord field for field, with its own auto-assigned
        /// Id. No field here refers to an IStudy_EWord row, so the copied EWord text is the only
        /// value the two share.
        /// </summary>
        private int _id;
        [PrimaryKey, AutoIncrement]
        public int Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _eword;
        public string EWord { get => _eword; set { if (SetProperty(ref _eword, value)) { RaisePropertyChanged(nameof(EWord)); } } }

        private string _phonetic;
        public string Phonetic { get => _phonetic; set { if (SetProperty(ref _phonetic, value)) { RaisePropertyChanged(nameof(Phonetic)); } } }

        private string _ewordtype;
        public string EWordType { get => _ewordtype; set { if (SetProperty(ref _ewordtype, value)) { RaisePropertyChanged(nameof(EWordType)); } } }

        private string _ewordmeaning;
        public string EWordMeaning { get => _ewordmeaning; set { if (SetProperty(ref _ewordmeaning, value)) { RaisePropertyChanged(nameof(EWordMeaning)); } } }

        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }
        
        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Same null-dropping rule as IStudy_EWord.IsDisplayExtra: null is ignored, and true or
        /// false is stored through SetProperty.
        /// </summary>
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }
    }

    /// <summary>
    /// eWordMeaning详细：单词的词义及例句
    /// </summary>
    public class IStudy_EWordMeaning : BindableBase
    {
        private int _id;
        [PrimaryKey, AutoIncrement]
        public int Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        // 关联eword的字段ID
        private int? _ideword;
        /// <summary>
        /// Nullable, so a meaning row can exist without a linked word. Unlike IsDisplayExtra, this
        /// setter passes null on to SetProperty, so a link can be cleared.
        /// </summary>
        public int? IdEWord { get => _ideword; set { if (SetProperty(ref _ideword, value)) { RaisePropertyChanged(nameof(IdEWord)); } } }

        private int? _idewordType;
        /// <summary>
        /// Nothing in this class keeps IdEWordType and the EWordType string below in step. Each is
        /// set on its own.
        /// </summary>
        public int? IdEWordType { get => _idewordType; set { if (SetProperty(ref _idewordType, value)) { RaisePropertyChanged(nameof(IdEWordType)); } } }

        // 和关联eword，冗余字段
        private string _eword;
        /// <summary>
        /// Nothing in this class refreshes these copied values from the linked word, so they keep
        /// whatever was last assigned here.
        /// </summary>
        public string EWord { get => _eword; set { if (SetProperty(ref _eword, value)) { RaisePropertyChanged(nameof(EWord)); } } }

        private string _phonetic;
        public string Phonetic { get => _phonetic; set { if (SetProperty(ref _phonetic, value)) { RaisePropertyChanged(nameof(Phonetic)); } } }

        private string _ewordtype;
        public string EWordType { get => _ewordtype; set { if (SetProperty(ref _ewordtype, value)) { RaisePropertyChanged(nameof(EWordType)); } } }

        private string _ewordmeaning;
        public string EWordMeaning { get => _ewordmeaning; set { if (SetProperty(ref _ewordmeaning, value)) { RaisePropertyChanged(nameof(EWordMeaning)); } } }

        // 例句
        private string _sample;
        /// <summary>
        /// Sample appears only on this class among the four in this file. It is an unchecked string
        /// like the others.
        /// </summary>
        public string Sample { get => _sample; set { if (SetProperty(ref _sample, value)) { RaisePropertyChanged(nameof(Sample)); } } }


        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }

        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }
    }

    /// <summary>
    /// eWordRecent详细：用户自己最近操作的英语单词
    /// </summary>
    public class IStudy_EWordRecent : BindableBase
    {
        /// <summary>
        /// IStudy_EWordRecent has the same fields as IStudy_EWord. No field records when the word
        /// was used, so the AutoIncrement Id, which SQLite only ever increases, is the only value
        /// per row that follows insertion order.
        /// </summary>
        private int _id;
        [PrimaryKey, AutoIncrement]
        public int Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); } } }

        private string _eword;
        public string EWord { get => _eword; set { if (SetProperty(ref _eword, value)) { RaisePropertyChanged(nameof(EWord)); } } }

        private string _phonetic;
        public string Phonetic { get => _phonetic; set { if (SetProperty(ref _phonetic, value)) { RaisePropertyChanged(nameof(Phonetic)); } } }

        private string _ewordtype;
        public string EWordType { get => _ewordtype; set { if (SetProperty(ref _ewordtype, value)) { RaisePropertyChanged(nameof(EWordType)); } } }

        private string _ewordmeaning;
        public string EWordMeaning { get => _ewordmeaning; set { if (SetProperty(ref _ewordmeaning, value)) { RaisePropertyChanged(nameof(EWordMeaning)); } } }

        private string _note;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(nameof(Note)); } } }
        
        private string _chosenCaption;
        public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value)) { RaisePropertyChanged(nameof(ChosenCaption)); } } }
        private string _chosenColor;
        public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value)) { RaisePropertyChanged(nameof(ChosenColor)); } } }

        private bool? _isDisplayExtra = false;
        /// <summary>
        /// Same rule as the other three classes: a null assignment is dropped, and the field starts
        /// as false.
        /// </summary>
        public bool? IsDisplayExtra { get => _isDisplayExtra; set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) { RaisePropertyChanged(nameof(IsDisplayExtra)); } } }
    }

}
