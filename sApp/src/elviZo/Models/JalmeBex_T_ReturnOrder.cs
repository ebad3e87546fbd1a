/*
 * Holds the header of one return order: ids, dates, customer and return-person details, a table
 * code and name, money figures with their display strings, order status, three Syncfusion step
 * states and a JalmeBex_T_StepStatus object, plus location and selection styling. Most
 * display-facing properties notify bindings through SetProperty and RaisePropertyChanged, while
 * ids, dates, flags and scope ids are plain auto-properties. No setter here derives one property
 * from another, so every Ex string and each step value is set by the caller.
 */
using System;
using Syncfusion.XForms.ProgressBar;

namespace elviZo.Models
{
    public class JalmeBex_T_ReturnOrder : sApp.Mvvm.BindableBase
    {
		private string _latitude;
		private string _longtitude;
		private string _chosenCaption;
		private string _chosenColor;
		/// <summary>
		/// Starts false, and the setter below rejects null, so it is never null.
		/// </summary>
		private bool? _isDisplayExtra = false;
		private string _orderStatus;
		private double? _quantity;
		/// <summary>
		/// StepA, StepB and StepC are non-nullable StepStatus values, so each starts at the enum's
		/// default value instead of an unset state.
		/// </summary>
		private StepStatus _stepA;
		private StepStatus _stepB;
		private StepStatus _stepC;
		/// <summary>
		/// Created up front, so StepStatus is non-null on a new instance; assigning a different
		/// object replaces it and notifies, but changes made inside the existing object raise
		/// nothing from this class.
		/// </summary>
		private JalmeBex_T_StepStatus _stepStatus = new JalmeBex_T_StepStatus();
		private Guid? _idProductOwner;
		private string _customerCode;
		private string _customerName;
		private Guid? _idProductSubOwner;
		private string _tableCode;
		private string _tableName;
		private string _returnpersoncode;
		private string _returnpersonname;
		private string _customeraddress;
		private string _groupdateex;
		private string _totalamountex;
		private double? _totalamount;
		private string _customerphone;
		private double? _amount;
		private string _amountex;
		private double? _discount;

		public Guid Id { get; set; }

		public string OrderNo { get; set; }

		public DateTime? CreationDate { get; set; }

		public string CreationDateEx { get; set; }

		public DateTime? OrderDate { get; set; }

		public string OrderDateEx { get; set; }

		/// <summary>
		/// IsLocalOwner and the other bool? flags below are plain auto-properties, so toggling them
		/// after binding does not refresh a view.
		/// </summary>
		public bool? IsLocalOwner { get; set; }

		public bool? IsExpanded { get; set; }

		public bool? IsApproved { get; set; }

		public bool? IsFinished { get; set; }

		/// <summary>
		/// IdOrderStatus and the OrderStatus text are held separately; changing the id neither
		/// updates the text nor notifies.
		/// </summary>
		public long? IdOrderStatus { get; set; }

		public Guid? IdProductOwner { get => _idProductOwner; set { if (SetProperty(ref _idProductOwner, value, nameof(IdProductOwner))) { RaisePropertyChanged(nameof(IdProductOwner)); } } }

		public Guid? IdProductSubOwner { get => _idProductSubOwner; set { if (SetProperty(ref _idProductSubOwner, value, nameof(IdProductSubOwner))) { RaisePropertyChanged(nameof(IdProductSubOwner)); } } }

		/// <summary>
		/// GroupDateEx is its own string, not computed from OrderDate or CreationDate; views
		/// grouping by it depend on whoever fills it.
		/// </summary>
		public string GroupDateEx { get => _groupdateex; set { if (SetProperty(ref _groupdateex, value, nameof(GroupDateEx))) { RaisePropertyChanged(nameof(GroupDateEx)); } } }

		public string CustomerCode { get => _customerCode; set { if (SetProperty(ref _customerCode, value, nameof(CustomerCode))) { RaisePropertyChanged(nameof(CustomerCode)); } } }

		public string CustomerName { get => _customerName; set { if (SetProperty(ref _customerName, value, nameof(CustomerName))) { RaisePropertyChanged(nameof(CustomerName)); } } }

		public string CustomerAddress { get => _customeraddress; set { if (SetProperty(ref _customeraddress, value, nameof(CustomerAddress))) { RaisePropertyChanged(nameof(CustomerAddress)); } } }

		public string CustomerPhone { get => _customerphone; set { if (SetProperty(ref _customerphone, value, nameof(CustomerPhone))) { RaisePropertyChanged(nameof(CustomerPhone)); } } }

		public string ReturnPersonCode { get => _returnpersoncode; set { if (SetProperty(ref _returnpersoncode, value, nameof(ReturnPersonCode))) { RaisePropertyChanged(nameof(ReturnPersonCode)); } } }

		public string ReturnPersonName { get => _returnpersonname; set { if (SetProperty(ref _returnpersonname, value, nameof(ReturnPersonName))) { RaisePropertyChanged(nameof(ReturnPersonName)); } } }

		public string TableCode { get => _tableCode; set { if (SetProperty(ref _tableCode, value, nameof(TableCode))) { RaisePropertyChanged(nameof(TableCode)); } } }

		public string TableName { get => _tableName; set { if (SetProperty(ref _tableName, value, nameof(TableName))) { RaisePropertyChanged(nameof(TableName)); } } }

		/// <summary>
		/// Discount, Amount and TotalAmount are independent: setting one changes neither the others
		/// nor AmountEx or TotalAmountEx, so the display strings must be refreshed alongside.
		/// </summary>
		public double? Discount { get => _discount; set { if (SetProperty(ref _discount, value, nameof(Discount))) { RaisePropertyChanged(nameof(Discount)); } } }

		public double? Amount { get => _amount; set { if (SetProperty(ref _amount, value, nameof(Amount))) { RaisePropertyChanged(nameof(Amount)); } } }

		public string AmountEx { get => _amountex; set { if (SetProperty(ref _amountex, value, nameof(AmountEx))) { RaisePropertyChanged(nameof(AmountEx)); } } }

		public double? TotalAmount { get => _totalamount; set { if (SetProperty(ref _totalamount, value, nameof(TotalAmount))) { RaisePropertyChanged(nameof(TotalAmount)); } } }

		public string TotalAmountEx { get => _totalamountex; set { if (SetProperty(ref _totalamountex, value, nameof(TotalAmountEx))) { RaisePropertyChanged(nameof(TotalAmountEx)); } } }

		public string OrderStatus { get => _orderStatus; set { if (SetProperty(ref _orderStatus, value, nameof(OrderStatus))) { RaisePropertyChanged(nameof(OrderStatus)); } } }

		public StepStatus StepA { get => _stepA; set { if (SetProperty(ref _stepA, value, nameof(StepA))) { RaisePropertyChanged(nameof(StepA)); } } }

		public StepStatus StepB { get => _stepB; set { if (SetProperty(ref _stepB, value, nameof(StepB))) { RaisePropertyChanged(nameof(StepB)); } } }

		public StepStatus StepC { get => _stepC; set { if (SetProperty(ref _stepC, value, nameof(StepC))) { RaisePropertyChanged(nameof(StepC)); } } }

		/// <summary>
		/// Quantity is a header-level number set directly; nothing here sums it from detail lines.
		/// </summary>
		public double? Quantity { get => _quantity; set { if (SetProperty(ref _quantity, value, nameof(Quantity))) { RaisePropertyChanged(nameof(Quantity)); } } }

		public JalmeBex_T_StepStatus StepStatus { get => _stepStatus; set { if (SetProperty(ref _stepStatus, value, nameof(StepStatus))) { RaisePropertyChanged(nameof(StepStatus)); } } }

		public Guid? IdReturnPerson { get; set; }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }

		/// <summary>
		/// Coordinates are held as strings, so no numeric range or format is enforced.
		/// </summary>
		public string Latitude { get => _latitude; set { if (SetProperty(ref _latitude, value, nameof(Latitude))) { RaisePropertyChanged(nameof(Latitude)); } } }

		public string Longtitude { get => _longtitude; set { if (SetProperty(ref _longtitude, value, nameof(Longtitude))) { RaisePropertyChanged(nameof(Longtitude)); } } }

		public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value, nameof(ChosenCaption))) { RaisePropertyChanged(nameof(ChosenCaption)); } } }

		public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value, nameof(ChosenColor))) { RaisePropertyChanged(nameof(ChosenColor)); } } }

		/// <summary>
		/// Null assignments are ignored, keeping the last true or false.
		/// </summary>
		public bool? IsDisplayExtra
		{
			get => _isDisplayExtra;
			set
			{
				if (value != null)
				{
					if (SetProperty(ref _isDisplayExtra, value, nameof(IsDisplayExtra)))
					{
						RaisePropertyChanged(nameof(IsDisplayExtra));
					}
				}
			}
		}
    }
}
