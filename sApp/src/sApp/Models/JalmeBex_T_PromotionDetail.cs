/*
 * Stores one promotion line as a bindable model: a product id and code, the promotion's code and
 * name, a price, a quantity, dates with separate string fields, and availability. Each setter
 * writes through BindableBase.SetProperty and calls RaisePropertyChanged for that property only
 * when SetProperty returns true. No setter touches another field. PromotionCode and PromotionName
 * are plain strings that callers set; nothing here reads them from a JalmeBex_T_Promotion. Price
 * and Quantity are never combined here. The shop, branch, org and IsDisplayExtra setters ignore
 * null.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class JalmeBex_T_PromotionDetail : BindableBase
    {
        private Guid _id;
        private string _code;
        /// <summary>
        /// _name backs the ProductName property; this class has no Name property.
        /// </summary>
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
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Kept apart from _creationdateex; neither setter writes the other, and the start and
        /// finish pairs below work the same way.
        /// </summary>
        private DateTime? _creationdate;
        private string _creationdateex;
        private DateTime? _startdate;
        private string _startdateex;
        private DateTime? _finishdate;
        private string _finishdateex;

        /// <summary>
        /// Unlike JalmeBex_T_Promotion, this has no initial value, so a new line reads as null rather
        /// than false.
        /// </summary>
        private bool? _isavailable;
        /// <summary>
        /// The line refers to its product by this non-nullable Guid but to its promotion only
        /// through the PromotionCode and PromotionName strings.
        /// </summary>
        private Guid _idproduct;
        private string _productcode;
        private string _promotioncode;
        private string _promotionname;
        /// <summary>
        /// Price and Quantity are nullable doubles stored as given, with no total derived here. As
        /// binary doubles they hold some decimals only approximately, so a caller that adds 0.1 and
        /// 0.2 gets 0.30000000000000004.
        /// </summary>
        private double? _price;
        private double? _quantity;

        /// <summary>
        /// Makes Id the primary key of the table that sqlite-net builds for this type.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public Guid Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged(nameof(Id)); }
        }

        public Guid IdProduct
        {
            get { return _idproduct; }
            set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged(nameof(IdProduct)); }
        }

        public string PromotionCode
        {
            get { return _promotioncode; }
            set { if (SetProperty(ref _promotioncode, value)) RaisePropertyChanged(nameof(PromotionCode)); }
        }

        public string PromotionName
        {
            get { return _promotionname; }
            set { if (SetProperty(ref _promotionname, value)) RaisePropertyChanged(nameof(PromotionName)); }
        }

        public string ProductCode
        {
            get { return _productcode; }
            set { if (SetProperty(ref _productcode, value)) RaisePropertyChanged(nameof(ProductCode)); }
        }

        /// <summary>
        /// Reads and writes _name, but raises its notification under the name ProductName.
        /// </summary>
        public string ProductName
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged(nameof(ProductName)); }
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

        public double? Price
        {
            get { return _price; }
            set { if (SetProperty(ref _price, value)) RaisePropertyChanged(nameof(Price)); }
        }

        public double? Quantity
        {
            get { return _quantity; }
            set { if (SetProperty(ref _quantity, value)) RaisePropertyChanged(nameof(Quantity)); }
        }

        public bool? IsAvailable
        {
            get { return _isavailable; }
            // Has no null guard, so IsAvailable can return to null after it has been set.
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
            // A null value stops the condition before SetProperty runs. If IdShop is set to G and
            // then to null, it still reads G; IdBranch and IdOrg behave the same way.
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
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                    RaisePropertyChanged(nameof(IsDisplayExtra));
            }
        }
    }
}
