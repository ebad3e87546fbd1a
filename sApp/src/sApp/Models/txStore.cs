/*
 * Defines bindable models for receive and return orders and their detail lines, for shops, tables
 * and table areas, and for step-progress display. Most properties keep a private backing field,
 * store through SetProperty, and raise a change notice for their own name only when SetProperty
 * returns true. Price and amount setters push a formatted text copy into a companion Ex string,
 * and quantity text setters parse back into the numeric Quantity using the vi-VN culture, ignoring
 * input that fails to parse. Several nullable setters ignore null, so once set those values can be
 * replaced but never cleared. The List classes pair one order header with its detail lines and a
 * ReturnCode string, and no state is shared between instances.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using sApp.Mvvm;

namespace sApp.Models
{
    #region
    /// <summary>
    /// Detail line of a receive order. Prices, quantities and amounts are Int64 values, while the
    /// return detail classes use double. Code and Name notify here, but the identifiers and staff
    /// and customer fields are plain auto-properties.
    /// </summary>
    public class sStore_T_G_ReceiveOrderDetailEx : BindableBase
    {
        /// <summary>
        /// Nullable Int64 key; the return-side detail classes use a Guid or a non-nullable Int64
        /// key instead.
        /// </summary>
        public Int64? Id { get; set; }
        public Guid? MakeReceiveOrderId { get; set; }
        public Guid? IdReceiveOrder { get; set; }
        public string OrderNo { get; set; }
        public Guid? IdProductOwner { get; set; }
        public Guid? IdProduct { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// Backing field for Code; the property reads and writes only this field.
        /// </summary>
        private string _code;
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                // SetProperty's result decides whether the explicit notice below runs, so an
                // assignment it reports as unchanged raises nothing more from this setter.
                bool flag = SetProperty(ref this._code, value);
                if (flag)
                {
                    // The string literal must match the property name exactly, or bound views
                    // listening for "Code" will not refresh.
                    RaisePropertyChanged("Code");
                }
            }
        }
        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                bool flag = SetProperty(ref this._name, value);
                if (flag)
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        private Int64? _priceIn;
        /// <summary>
        /// Changing the price also rebuilds PriceInEx, but only in that direction: writing
        /// PriceInEx never changes PriceIn, so the two can disagree if a view binds to the text.
        /// </summary>
        public Int64? PriceIn
        {
            get
            {
                return this._priceIn;
            }
            set
            {
                bool flag = SetProperty(ref this._priceIn, value);
                if (flag)
                {
                    RaisePropertyChanged("PriceIn");
                    // The nullable is turned to text before conversion, and Nullable ToString does
                    // not throw, so a null price still reaches ConvertToVNNumber with 0 as its
                    // second argument.
                    PriceInEx = sApp.Favorite.UString.ConvertToVNNumber(this._priceIn.ToString(), 0);
                }
            }
        }
        private string _priceInEx;
        /// <summary>
        /// Text copy of PriceIn shown to the user. It is filled by the PriceIn setter and can also
        /// be assigned directly without touching the number.
        /// </summary>
        public string PriceInEx
        {
            get
            {
                return this._priceInEx;
            }
            set
            {
                bool flag = SetProperty(ref this._priceInEx, value);
                if (flag)
                {
                    RaisePropertyChanged("PriceInEx");
                }
            }
        }
        private Int64? _quantity;
        /// <summary>
        /// Numeric quantity. Assigning it does not rewrite QuantityEx, so the text only follows the
        /// number when the text itself is set.
        /// </summary>
        public Int64? Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                bool flag = SetProperty(ref this._quantity, value);
                if (flag)
                {
                    RaisePropertyChanged("Quantity");
                }
            }
        }
        
        private string _quantityEx;
        /// <summary>
        /// Text form of the quantity, typically bound to an input. Each change is parsed into
        /// Quantity, so editing the text is the path that updates the number.
        /// </summary>
        public string QuantityEx
        {
            get
            {
                return this._quantityEx;
            }
            set
            {
                bool flag = SetProperty(ref this._quantityEx, value);
                if (flag)
                {
                    RaisePropertyChanged("QuantityEx");
                    // Parse errors from free-typed text are swallowed, and Quantity then keeps
                    // whatever value it had before the bad input.
                    try
                    {
                        // Int64.Parse with a format provider accepts only surrounding white space,
                        // an optional sign and digits. " 12 " gives 12 and "-3" gives -3, while
                        // "1.000", "2,5", null or values beyond the Int64 range throw and are
                        // ignored by the catch below.
                        this.Quantity = Int64.Parse(_quantityEx, new System.Globalization.CultureInfo("vi-VN", true));
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
        }
        private Int64? _amount;
        /// <summary>
        /// Amount is set on its own; nothing in this class recomputes it from PriceIn and Quantity.
        /// </summary>
        public Int64? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                bool flag = SetProperty(ref this._amount, value);
                if (flag)
                {
                    RaisePropertyChanged("Amount");
                    // Same one-way refresh as PriceIn: the text follows the number, not the
                    // reverse.
                    AmountEx = sApp.Favorite.UString.ConvertToVNNumber(this._amount.ToString(), 0);
                }
            }
        }
        private string _amountEx;
        public string AmountEx
        {
            get
            {
                return this._amountEx;
            }
            set
            {
                bool flag = SetProperty(ref this._amountEx, value);
                if (flag)
                {
                    RaisePropertyChanged("AmountEx");
                }
            }
        }
        /// <summary>
        /// Unit and the fields below are auto-properties without notification, so reassigning them
        /// after binding will not refresh a view.
        /// </summary>
        public string Unit { get; set; }

        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        
        
        /// <summary>
        /// Plain flag without notification; a bound control reads it once and does not see later
        /// changes.
        /// </summary>
        public Boolean? IsExpanded { get; set; }//Hiển thị tăng giảm numeric
        public Boolean?  IsInput { get; set; }

        //Organization
        public Guid? IdShop { get; set; }
        /// <summary>
        /// Organization identifiers are plain auto-properties here and accept null, unlike the
        /// null-ignoring setters in the shop and table classes.
        /// </summary>
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }

        private string _chosenCaption;
        /// <summary>
        /// Caption text for the selected state of this line; it notifies like Code and Name.
        /// </summary>
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        /// <summary>
        /// Stored as a string, not a Color, so whatever consumes it must convert the text.
        /// </summary>
        private string _chosenColor;
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        private bool? _isDisplayExtra;
        /// <summary>
        /// The field starts null in this class, so the getter returns null until the first non-null
        /// assignment; after that the value can only switch between true and false.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                // A null assignment is dropped without a notice, so a binding cannot reset this
                // flag to null.
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Bundles one receive order header with its detail lines. None of these properties notify, and
    /// ReceiveOrderDetailList is null until assigned.
    /// </summary>
    public class sStore_T_ReceiveOrderList : BindableBase
    {
        public Guid Id { get; set; }
        public sStore_T_ReceiveOrder ReceiveOrder { get; set; }
        public List<sStore_T_ReceiveOrderDetailEx> ReceiveOrderDetailList { get; set; }
        /// <summary>
        /// Plain string carried with the bundle; the code here attaches no meaning to it.
        /// </summary>
        public string ReturnCode { get; set; }
    }


    #endregion

    #region Return
    /// <summary>
    /// Header of a return order. Dates, flags and organization identifiers are plain
    /// auto-properties, while customer, status, position and quantity fields notify.
    /// </summary>
    public class sStore_T_ReturnOrder : BindableBase
    {
        public Guid Id { get; set; }
        public string OrderNo { get; set; }
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// Each date has a matching Ex string, and the two are never linked: setting OrderDate
        /// leaves OrderDateEx untouched, and the reverse holds too.
        /// </summary>
        public string CreationDateEx { get; set; }
        public DateTime? OrderDate { get; set; }
        public string OrderDateEx { get; set; }
        public DateTime? ShipDate { get; set; }
        public string ShipDateEx { get; set; }
        public DateTime? FinishDate { get; set; }
        public string FinishDateEx { get; set; }
        public string CustomerPhone { get; set; }
        public string CustomerAddress { get; set; }
        /// <summary>
        /// Plain nullable flags; null, true and false are all accepted.
        /// </summary>
        public Boolean? IsLocalOwner { get; set; }
        public Boolean? IsExpanded { get; set; }

        public Boolean? IsApproved { get; set; }
        public Boolean? IsFinished { get; set; }

        /// <summary>
        /// Numeric status identifier kept separate from the notifying OrderStatus text below;
        /// neither updates the other.
        /// </summary>
        public Int64? IdOrderStatus { get; set; }
        private Guid? _idProductOwner;
        public Guid? IdProductOwner
        {
            get
            {
                return this._idProductOwner;
            }
            set
            {
                bool flag = SetProperty(ref this._idProductOwner, value);
                if (flag)
                {
                    RaisePropertyChanged("IdProductOwner");
                }
            }
        }
        private string _customerCode;
        public string CustomerCode
        {
            get
            {
                return this._customerCode;
            }
            set
            {
                bool flag = SetProperty(ref this._customerCode, value);
                if (flag)
                {
                    RaisePropertyChanged("CustomerCode");
                }
            }
        }
        private string _customerName;
        public string CustomerName
        {
            get
            {
                return this._customerName;
            }
            set
            {
                bool flag = SetProperty(ref this._customerName, value);
                if (flag)
                {
                    RaisePropertyChanged("CustomerName");
                }
            }
        }
        private string _orderStatus;
        public string OrderStatus
        {
            get
            {
                return this._orderStatus;
            }
            set
            {
                bool flag = SetProperty(ref this._orderStatus, value);
                if (flag)
                {
                    RaisePropertyChanged("OrderStatus");
                }
            }
        }
        private string _latitude;
        /// <summary>
        /// Coordinates are held as strings, and no parsing or range check is done here.
        /// </summary>
        public string Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                bool flag = SetProperty(ref this._latitude, value);
                if (flag)
                {
                    RaisePropertyChanged("Latitude");
                }
            }
        }
        /// <summary>
        /// The property name, including its spelling, is what views bind to and what the literal
        /// below raises; renaming one without the other breaks refreshes.
        /// </summary>
        private string _longtitude;
        public string Longtitude
        {
            get
            {
                return this._longtitude;
            }
            set
            {
                bool flag = SetProperty(ref this._longtitude, value);
                if (flag)
                {
                    RaisePropertyChanged("Longtitude");
                }
            }
        }
        private double? _quantity;
        /// <summary>
        /// Header quantity as a double; unlike the detail classes, no text form feeds it here.
        /// </summary>
        public double? Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                bool flag = SetProperty(ref this._quantity, value);
                if (flag)
                {
                    RaisePropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// Plain identifier with no notification.
        /// </summary>
        public Guid? IdReturnPerson { get; set; }
        //Organization
        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }

        private string _chosenCaption;
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// Starts as false rather than null, so the header always has a usable flag value; null
        /// assignments are still ignored.
        /// </summary>
        private bool? _isDisplayExtra = (bool?)false;
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    /// <summary>
    /// One step of a shipment timeline. It does not derive from BindableBase, so none of its
    /// properties notify and it is built as a ready value. Status uses Syncfusion's step progress
    /// bar status type.
    /// </summary>
    public class ReturnShipmentDetail
    {
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Date and Time are separate preformatted strings, not a DateTime.
        /// </summary>
        public string Date { get; set; }
        public string Time { get; set; }
        public Syncfusion.XForms.ProgressBar.StepStatus Status { get; set; }

        /// <summary>
        /// Plain int with no range enforced here.
        /// </summary>
        public int ProgressValue { get; set; }
    }
    /// <summary>
    /// Detail line of a return order keyed by a non-nullable Guid, with double prices, quantities
    /// and amounts. Quantity text parses into Quantity, and PriceOut and Amount refresh their text
    /// copies.
    /// </summary>
    public class sStore_T_ReturnOrderDetailEx : BindableBase
    {
        public Guid Id { get; set; }
        public Guid? MakeReturnOrderId { get; set; }
        public Guid? IdReturnOrder { get; set; }
        public Guid? IdProductOwner { get; set; }
        public Guid? IdProduct { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// Backing field for the outgoing price; null until a price is assigned.
        /// </summary>
        private double? _priceOut;
        public double? PriceOut
        {
            get
            {
                return this._priceOut;
            }
            set
            {
                bool flag = SetProperty(ref this._priceOut, value);
                if (flag)
                {
                    RaisePropertyChanged("PriceOut");
                    // double.ToString with no arguments uses the current culture, so the decimal
                    // mark in the text passed to ConvertToVNNumber depends on the device setting:
                    // 1.5 may become "1.5" or "1,5".
                    PriceOutEx = sApp.Favorite.UString.ConvertToVNNumber(this._priceOut.ToString(), 0);

                }
            }
        }
        private string _priceOutEx;
        public string PriceOutEx
        {
            get
            {
                return this._priceOutEx;
            }
            set
            {
                bool flag = SetProperty(ref this._priceOutEx, value);
                if (flag)
                {
                    RaisePropertyChanged("PriceOutEx");
                }
            }
        }
        private double? _quantity;
        public double? Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                bool flag = SetProperty(ref this._quantity, value);
                if (flag)
                {
                    RaisePropertyChanged("Quantity");
                }
            }
        }
        /// <summary>
        /// The text starts as "0", but the initializer bypasses the setter, so Quantity stays null
        /// until a QuantityEx assignment that SetProperty reports as a change.
        /// </summary>
        private string _quantityEx = "0";
        public string QuantityEx
        {
            get
            {
                return this._quantityEx;
            }
            set
            {
                bool flag = SetProperty(ref this._quantityEx, value);
                if (flag)
                {
                    RaisePropertyChanged("QuantityEx");
                    try
                    {
                        // double.Parse with a format provider allows a decimal mark and group
                        // separators. With vi-VN defaults the comma is the decimal mark and the
                        // dot groups digits, so "2,5" gives 2.5 and "1.250,5" gives 1250.5. Empty
                        // or non-numeric text throws and is ignored.
                        this.Quantity = double.Parse(_quantityEx, new System.Globalization.CultureInfo("vi-VN", true));
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
        }
        private double? _amount;
        public double? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                bool flag = SetProperty(ref this._amount, value);
                if (flag)
                {
                    RaisePropertyChanged("Amount");
                    // The amount text is refreshed only when Amount itself changes.
                    AmountEx = sApp.Favorite.UString.ConvertToVNNumber(this._amount.ToString(), 0);
                }
            }
        }
        private string _amountEx;
        public string AmountEx
        {
            get
            {
                return this._amountEx;
            }
            set
            {
                bool flag = SetProperty(ref this._amountEx, value);
                if (flag)
                {
                    RaisePropertyChanged("AmountEx");
                }
            }
        }
        /// <summary>
        /// Code and Name are plain auto-properties here, while the receive detail class makes them
        /// notify.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }

        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        
        /// <summary>
        /// Plain flag; later changes are not seen by bound views.
        /// </summary>
        public Boolean? IsExpanded { get; set; }//Hiển thị tăng giảm numeric
        public Boolean?  IsOutput { get; set; }

        //Organization
        public Guid? IdShop { get; set; }
        /// <summary>
        /// Plain organization identifiers that accept null.
        /// </summary>
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }

        private string _chosenCaption;
        /// <summary>
        /// Notifying caption for the chosen state, the same as in the other detail classes.
        /// </summary>
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        private bool? _isDisplayExtra;
        /// <summary>
        /// The field starts null here, unlike the return header which starts at false.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same shape and behaviour as sStore_T_ReturnOrderDetailEx, except that Id is a non-nullable
    /// Int64, which reads 0 until assigned.
    /// </summary>
    public class sStore_T_G_ReturnOrderDetailEx : BindableBase
    {
        public Int64 Id { get; set; }
        public Guid? MakeReturnOrderId { get; set; }
        public Guid? IdReturnOrder { get; set; }
        public Guid? IdProductOwner { get; set; }
        public Guid? IdProduct { get; set; }
        public string Tag { get; set; }
        private double? _priceOut;
        public double? PriceOut
        {
            get
            {
                return this._priceOut;
            }
            set
            {
                bool flag = SetProperty(ref this._priceOut, value);
                if (flag)
                {
                    RaisePropertyChanged("PriceOut");
                    // Rebuilds the price text from the double using the current culture's
                    // ToString, the same as the Guid-keyed return detail.
                    PriceOutEx = sApp.Favorite.UString.ConvertToVNNumber(this._priceOut.ToString(), 0);

                }
            }
        }
        private string _priceOutEx;
        public string PriceOutEx
        {
            get
            {
                return this._priceOutEx;
            }
            set
            {
                bool flag = SetProperty(ref this._priceOutEx, value);
                if (flag)
                {
                    RaisePropertyChanged("PriceOutEx");
                }
            }
        }
        private double? _quantity;
        public double? Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                bool flag = SetProperty(ref this._quantity, value);
                if (flag)
                {
                    RaisePropertyChanged("Quantity");
                }
            }
        }
        /// <summary>
        /// The initial "0" does not set Quantity; it stays null until QuantityEx changes through
        /// its setter.
        /// </summary>
        private string _quantityEx = "0";
        public string QuantityEx
        {
            get
            {
                return this._quantityEx;
            }
            set
            {
                bool flag = SetProperty(ref this._quantityEx, value);
                if (flag)
                {
                    RaisePropertyChanged("QuantityEx");
                    try
                    {
                        // Parsed with vi-VN conventions, where the comma is the decimal mark; a
                        // failure leaves Quantity at its previous value.
                        this.Quantity = double.Parse(_quantityEx, new System.Globalization.CultureInfo("vi-VN", true));
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
        }
        private double? _amount;
        public double? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                bool flag = SetProperty(ref this._amount, value);
                if (flag)
                {
                    RaisePropertyChanged("Amount");
                    // Keeps AmountEx in step with Amount, but never the reverse.
                    AmountEx = sApp.Favorite.UString.ConvertToVNNumber(this._amount.ToString(), 0);
                }
            }
        }
        private string _amountEx;
        public string AmountEx
        {
            get
            {
                return this._amountEx;
            }
            set
            {
                bool flag = SetProperty(ref this._amountEx, value);
                if (flag)
                {
                    RaisePropertyChanged("AmountEx");
                }
            }
        }
        /// <summary>
        /// These descriptive fields do not notify.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }

        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        
        public Boolean? IsExpanded { get; set; }//Hiển thị tăng giảm numeric
        public Boolean?  IsOutput { get; set; }

        //Organization
        public Guid? IdShop { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }

        private string _chosenCaption;
        /// <summary>
        /// Caption shown when the line is chosen.
        /// </summary>
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        private bool? _isDisplayExtra;
        /// <summary>
        /// Starts null; after the first non-null value it can no longer be cleared.
        /// </summary>
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Pairs one return order header with its detail lines. Like the receive bundle, nothing here
    /// notifies and the list is null until assigned.
    /// </summary>
    public class sStore_T_ReturnOrderList : BindableBase
    {
        public Guid Id { get; set; }
        public sStore_T_ReturnOrder ReturnOrder { get; set; }
        public List<sStore_T_ReturnOrderDetailEx> ReturnOrderDetailList { get; set; }
        public string ReturnCode { get; set; }
    }
    #endregion
    #region Table and Table Area

    /// <summary>
    /// Shop record in which every property notifies. IdBranch, IdOrg and IsDisplayExtra ignore null
    /// assignments.
    /// </summary>
    public class sStore_T_Shop : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// Guid key; notifies when SetProperty reports a change, so reassigning the key updates
        /// bound views.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
            set
            {
                bool flag = SetProperty(ref this._id, value);
                if (flag)
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        private string _code;
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                bool flag = SetProperty(ref this._code, value);
                if (flag)
                {
                    RaisePropertyChanged("Code");
                }
            }
        }
        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                bool flag = SetProperty(ref this._name, value);
                if (flag)
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        private string _phone;
        /// <summary>
        /// Phone, Email and Address are free text with no format check here.
        /// </summary>
        public string Phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                bool flag = SetProperty(ref this._phone, value);
                if (flag)
                {
                    RaisePropertyChanged("Phone");
                }
            }
        }
        private string _email;
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                bool flag = SetProperty(ref this._email, value);
                if (flag)
                {
                    RaisePropertyChanged("Email");
                }
            }
        }
        private string _imageURI;
        /// <summary>
        /// Image location kept as a plain string; nothing here checks or loads it.
        /// </summary>
        public string ImageURI
        {
            get
            {
                return this._imageURI;
            }
            set
            {
                bool flag = SetProperty(ref this._imageURI, value);
                if (flag)
                {
                    RaisePropertyChanged("ImageURI");
                }
            }
        }
        private string _address;
        public string Address
        {
            get
            {
                return this._address;
            }
            set
            {
                bool flag = SetProperty(ref this._address, value);
                if (flag)
                {
                    RaisePropertyChanged("Address");
                }
            }
        }
        
        private string _latitude;
        /// <summary>
        /// Text coordinates kept apart from GPSLocation: setting either leaves the other unchanged.
        /// </summary>
        public string Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                bool flag = SetProperty(ref this._latitude, value);
                if (flag)
                {
                    RaisePropertyChanged("Latitude");
                }
            }
        }
        private string _longtitude;
        public string Longtitude
        {
            get
            {
                return this._longtitude;
            }
            set
            {
                bool flag = SetProperty(ref this._longtitude, value);
                if (flag)
                {
                    RaisePropertyChanged("Longtitude");
                }
            }
        }

        private Xamarin.Essentials.Location _location;
        /// <summary>
        /// The backing field is named _location, but the raised name must stay "GPSLocation" to
        /// match the property that views bind to.
        /// </summary>
        public Xamarin.Essentials.Location GPSLocation
        {
            get
            {
                return this._location;
            }
            set
            {
                bool flag = SetProperty(ref this._location, value);
                if (flag)
                {
                    RaisePropertyChanged("GPSLocation");
                }
            }
        }

        private Guid? _idBranch;
        /// <summary>
        /// Branch link that cannot be cleared: a null assignment is skipped, so once set it can
        /// only be replaced by another Guid.
        /// </summary>
        public Guid? IdBranch
        {
            get
            {
                return this._idBranch;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idBranch, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdBranch");
                    }
                }
            }
        }
        private Guid? _idOrg;
        /// <summary>
        /// Organization link with the same null-ignoring rule as IdBranch.
        /// </summary>
        public Guid? IdOrg
        {
            get
            {
                return this._idOrg;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idOrg, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdOrg");
                    }
                }
            }
        }
        private string _chosenCaption;
        /// <summary>
        /// Caption for the selected state of the shop.
        /// </summary>
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        /// <summary>
        /// Colour of the chosen state stored as text.
        /// </summary>
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// Defaults to false, so the flag is never null for a shop.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Holds three integer step values for progress display. Each defaults to 0, no range is
    /// enforced, and each notifies separately.
    /// </summary>
    public class sStore_T_StepStatus : BindableBase
    {
        private int _stepA;
        public int StepA
        {
            get
            {
                return this._stepA;
            }
            set
            {
                // A change to one step raises only that step's name; the other two steps are not
                // notified.
                bool flag = SetProperty(ref this._stepA, value);
                if (flag)
                {
                    RaisePropertyChanged("StepA");
                }
            }
        }
        private int _stepB;
        public int StepB
        {
            get
            {
                return this._stepB;
            }
            set
            {
                bool flag = SetProperty(ref this._stepB, value);
                if (flag)
                {
                    RaisePropertyChanged("StepB");
                }
            }
        }
        private int _stepC;
        public int StepC
        {
            get
            {
                return this._stepC;
            }
            set
            {
                bool flag = SetProperty(ref this._stepC, value);
                if (flag)
                {
                    RaisePropertyChanged("StepC");
                }
            }
        }
    }
    /// <summary>
    /// Table record. IdTableStatus accepts null, while IdShop, IdBranch and IdOrg ignore null so
    /// their links can only be replaced, not removed.
    /// </summary>
    public class sStore_Table : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// Notifying Guid key of the table.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
            set
            {
                bool flag = SetProperty(ref this._id, value);
                if (flag)
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        private string _code;
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                bool flag = SetProperty(ref this._code, value);
                if (flag)
                {
                    RaisePropertyChanged("Code");
                }
            }
        }
        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                bool flag = SetProperty(ref this._name, value);
                if (flag)
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        private Int64? _idTableStatus;
        /// <summary>
        /// Nullable numeric status; unlike the organization links, it can be set back to null.
        /// </summary>
        public Int64? IdTableStatus
        {
            get
            {
                return this._idTableStatus;
            }
            set
            {
                bool flag = SetProperty(ref this._idTableStatus, value);
                if (flag)
                {
                    RaisePropertyChanged("IdTableStatus");
                }
            }
        }
        private Guid? _idShop;
        /// <summary>
        /// The null check comes before SetProperty, so a null assignment neither changes the field
        /// nor raises a notice.
        /// </summary>
        public Guid? IdShop
        {
            get
            {
                return this._idShop;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idShop, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdShop");
                    }
                }
            }
        }
        private Guid? _idBranch;
        /// <summary>
        /// Same null-ignoring rule for the branch link.
        /// </summary>
        public Guid? IdBranch
        {
            get
            {
                return this._idBranch;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idBranch, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdBranch");
                    }
                }
            }
        }
        private Guid? _idOrg;
        /// <summary>
        /// Same rule for the organization link.
        /// </summary>
        public Guid? IdOrg
        {
            get
            {
                return this._idOrg;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idOrg, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdOrg");
                    }
                }
            }
        }
        private string _chosenCaption;
        /// <summary>
        /// Caption for the table when it is chosen.
        /// </summary>
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        /// <summary>
        /// Chosen colour kept as a string.
        /// </summary>
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// Starts as false; null assignments are ignored afterwards.
        /// </summary>
        private bool? _isDisplayExtra = (bool?)false;
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Table area record with the same members and rules as sStore_Table, including a nullable
    /// IdTableStatus and null-ignoring shop, branch and organization links.
    /// </summary>
    public class sStore_TableArea : BindableBase
    {
        private Guid _id;
        /// <summary>
        /// Notifying Guid key of the area.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
            set
            {
                bool flag = SetProperty(ref this._id, value);
                if (flag)
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        private string _code;
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                bool flag = SetProperty(ref this._code, value);
                if (flag)
                {
                    RaisePropertyChanged("Code");
                }
            }
        }
        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                bool flag = SetProperty(ref this._name, value);
                if (flag)
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        private Int64? _idTableStatus;
        /// <summary>
        /// Status that accepts null, the same as on tables.
        /// </summary>
        public Int64? IdTableStatus
        {
            get
            {
                return this._idTableStatus;
            }
            set
            {
                bool flag = SetProperty(ref this._idTableStatus, value);
                if (flag)
                {
                    RaisePropertyChanged("IdTableStatus");
                }
            }
        }
        private Guid? _idShop;
        /// <summary>
        /// Skips null assignments, so an area keeps its last shop link.
        /// </summary>
        public Guid? IdShop
        {
            get
            {
                return this._idShop;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idShop, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdShop");
                    }
                }
            }
        }
        private Guid? _idBranch;
        /// <summary>
        /// Same null-ignoring rule for the branch.
        /// </summary>
        public Guid? IdBranch
        {
            get
            {
                return this._idBranch;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idBranch, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdBranch");
                    }
                }
            }
        }
        private Guid? _idOrg;
        /// <summary>
        /// Same null-ignoring rule for the organization.
        /// </summary>
        public Guid? IdOrg
        {
            get
            {
                return this._idOrg;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._idOrg, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IdOrg");
                    }
                }
            }
        }
        private string _chosenCaption;
        /// <summary>
        /// Caption shown when the area is chosen.
        /// </summary>
        public string ChosenCaption
        {
            get
            {
                return this._chosenCaption;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenCaption, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        /// <summary>
        /// Colour for the chosen area, kept as text.
        /// </summary>
        public string ChosenColor
        {
            get
            {
                return this._chosenColor;
            }
            set
            {
                bool flag = SetProperty(ref this._chosenColor, value);
                if (flag)
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// Starts false and cannot be set back to null.
        /// </summary>
        private bool? _isDisplayExtra = (bool?)false;
        public bool? IsDisplayExtra
        {
            get
            {
                return this._isDisplayExtra;
            }
            set
            {
                if (value != null)
                {
                    bool flag = SetProperty(ref this._isDisplayExtra, value);
                    if (flag)
                    {
                        RaisePropertyChanged("IsDisplayExtra");
                    }
                }
            }
        }
    }
    #endregion
}
