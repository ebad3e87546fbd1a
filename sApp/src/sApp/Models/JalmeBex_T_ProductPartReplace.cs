/*
 * Carries a part-replacement record: IdErrorFix, IdProduct and IdProductPart references, a tag,
 * old and new serial numbers, creation and replace dates with separate string fields, and error,
 * product and part codes and names. Each setter stores its value through BindableBase.SetProperty
 * and calls RaisePropertyChanged for that property only when SetProperty returns true. No setter
 * touches another field, so callers must keep paired values in step themselves. Id carries
 * sqlite-net key attributes, and the shop, branch, org and IsDisplayExtra setters ignore null.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class JalmeBex_T_ProductPartReplace : BindableBase
    {
        private Guid _id;
        private string _code;
        private string _name;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        /// <summary>
        /// Starts false, and the IsDisplayExtra setter drops null, so IsDisplayExtra never reads
        /// null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        private string _phone;
        private Guid? _iderrorfix;
        private Guid? _idproduct;
        private Guid? _idproductpart;

        private string _chosenCaption;
        private string _chosenColor;
        private string _tag;
        private string _oldserialnumber;
        private string _serialnumber;
        /// <summary>
        /// Stored separately from _creationdateex; assigning CreationDate leaves CreationDateEx
        /// unchanged, so a display that binds to the string must have that string set as well.
        /// </summary>
        private DateTime? _creationdate;
        private string _creationdateex;
        /// <summary>
        /// Independent of _replacedateex in the same way, and no setter compares ReplaceDate with
        /// CreationDate, so any order of the two dates is accepted.
        /// </summary>
        private DateTime? _replacedate;
        private string _replacedateex;
        private string _producterrorcode;
        private string _producterrorname;
        private string _productcode;
        private string _productname;
        private string _productpartcode;
        private string _productpartname;

        /// <summary>
        /// Makes Id the primary key of the table that sqlite-net builds for this type.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged(nameof(Id)); }
        }

        /// <summary>
        /// These nullable references store null like any other value; only the shop, branch and org
        /// ids below filter null out.
        /// </summary>
        public Guid? IdErrorFix
        {
            get { return _iderrorfix; }
            set { if (SetProperty(ref _iderrorfix, value)) RaisePropertyChanged(nameof(IdErrorFix)); }
        }

        public Guid? IdProduct
        {
            get { return _idproduct; }
            set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged(nameof(IdProduct)); }
        }

        public Guid? IdProductPart
        {
            get { return _idproductpart; }
            set { if (SetProperty(ref _idproductpart, value)) RaisePropertyChanged(nameof(IdProductPart)); }
        }

        public string Tag
        {
            get { return _tag; }
            set { if (SetProperty(ref _tag, value)) RaisePropertyChanged(nameof(Tag)); }
        }

        /// <summary>
        /// The code and name pairs are plain strings; nothing in this class looks them up from
        /// IdProduct, IdProductPart or IdErrorFix, so they can drift from those ids unless callers
        /// set them together.
        /// </summary>
        public string ProductErrorCode
        {
            get { return _producterrorcode; }
            set { if (SetProperty(ref _producterrorcode, value)) RaisePropertyChanged(nameof(ProductErrorCode)); }
        }

        public string ProductErrorName
        {
            get { return _producterrorname; }
            set { if (SetProperty(ref _producterrorname, value)) RaisePropertyChanged(nameof(ProductErrorName)); }
        }

        public string ProductCode
        {
            get { return _productcode; }
            set { if (SetProperty(ref _productcode, value)) RaisePropertyChanged(nameof(ProductCode)); }
        }

        public string ProductName
        {
            get { return _productname; }
            set { if (SetProperty(ref _productname, value)) RaisePropertyChanged(nameof(ProductName)); }
        }

        public string ProductPartCode
        {
            get { return _productpartcode; }
            set { if (SetProperty(ref _productpartcode, value)) RaisePropertyChanged(nameof(ProductPartCode)); }
        }

        public string ProductPartName
        {
            get { return _productpartname; }
            set { if (SetProperty(ref _productpartname, value)) RaisePropertyChanged(nameof(ProductPartName)); }
        }

        /// <summary>
        /// Has no link to SerialNumber: setting SerialNumber does not move the previous value into
        /// OldSerialNumber.
        /// </summary>
        public string OldSerialNumber
        {
            get { return _oldserialnumber; }
            set { if (SetProperty(ref _oldserialnumber, value)) RaisePropertyChanged(nameof(OldSerialNumber)); }
        }

        public string SerialNumber
        {
            get { return _serialnumber; }
            set { if (SetProperty(ref _serialnumber, value)) RaisePropertyChanged(nameof(SerialNumber)); }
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

        public DateTime? ReplaceDate
        {
            get { return _replacedate; }
            set { if (SetProperty(ref _replacedate, value)) RaisePropertyChanged(nameof(ReplaceDate)); }
        }

        public string ReplaceDateEx
        {
            get { return _replacedateex; }
            set { if (SetProperty(ref _replacedateex, value)) RaisePropertyChanged(nameof(ReplaceDateEx)); }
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
            // value. If IdShop is set to G and then to null, it still reads G.
            set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged(nameof(IdShop)); }
        }

        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Uses the same null guard as IdShop, so null leaves the current IdBranch in place.
            set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged(nameof(IdBranch)); }
        }

        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Uses the same null guard as IdShop, so null leaves the current IdOrg in place.
            set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged(nameof(IdOrg)); }
        }

        public string ChosenCaption
        {
            get => _chosenCaption;
            set
            {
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
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                    RaisePropertyChanged(nameof(IsDisplayExtra));
            }
        }
    }
}
