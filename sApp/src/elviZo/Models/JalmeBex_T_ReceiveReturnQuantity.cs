/*
 * Carries one quantity row for a product, with order date, staff and customer text, and in, out
 * and net counts. Only ChosenCaption, ChosenColor and IsDisplayExtra go through SetProperty; the
 * rest are plain auto-properties.
 */
using System;
using SQLite;

namespace elviZo.Models
{
	public class JalmeBex_T_ReceiveReturnQuantity : BindableBase
	{
		public long Id { get; set; }

		public DateTime? OrderDate { get; set; }

		public string OrderDateEx { get; set; }
	
		public Guid? IdProductOwner { get; set; }

		public Guid? IdProduct { get; set; }

		public string Code { get; set; }

		public string Name { get; set; }

		public string UnitName { get; set; }

		public string StaffCode { get; set; }

		public string StaffName { get; set; }

		public string CustomerCode { get; set; }

		public string CustomerName { get; set; }

		/// <summary>
		/// QuantityIn, QuantityOut and Quantity are independent: with 5 in and 2 out, Quantity
		/// holds whatever was assigned, not 3.
		/// </summary>
		public long? QuantityIn { get; set; }

		public long? QuantityOut { get; set; }

		public long? Quantity { get; set; }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }

		private string _chosenCaption;
		private string _chosenColor;
		private bool? _isDisplayExtra;

		public string ChosenCaption
		{
			get { return _chosenCaption; }
			set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); }
		}

		public string ChosenColor
		{
			get { return _chosenColor; }
			set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); }
		}

		public bool? IsDisplayExtra
		{
			get { return _isDisplayExtra; }
			// IsDisplayExtra starts as null; null assignments are skipped, so it cannot be cleared
			// once set.
			set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
		}
	}
}
