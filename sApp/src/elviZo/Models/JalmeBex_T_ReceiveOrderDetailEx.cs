/*
 * Represents one line of a receive order as editable bindable data. Price, PriceIn and Amount push
 * text from UString.ConvertToVNNumber into PriceInEx or AmountEx. QuantityEx works the other way,
 * parsing typed text into Quantity. Ids, staff, customer and vendor fields are plain
 * auto-properties without change notification.
 */
using System;
using System.Globalization;

namespace elviZo.Models
{
    public class JalmeBex_T_ReceiveOrderDetailEx : sApp.Mvvm.BindableBase
    {
		private double? _quantity;
		private string _quantityEx;
		private string _chosenCaption;
		private string _chosenColor;
		/// <summary>
		/// Unlike the order header this starts null, and since the setter rejects null it cannot
		/// return to null once true or false is stored.
		/// </summary>
		private bool? _isDisplayExtra;
		private string _code;
		private string _name;
		private double? _price;
		private string _priceInEx;
		private double? _priceIn;
		private double? _amount;
		private string _amountEx;
		private string _imageURI;

		public Guid Id { get; set; }

		public Guid? MakeReceiveOrderId { get; set; }

		public Guid? IdReceiveOrder { get; set; }

		public string OrderNo { get; set; }

		public Guid? IdProductOwner { get; set; }

		public Guid? IdProduct { get; set; }

		public string Tag { get; set; }

		/// <summary>
		/// Both Price and PriceIn write PriceInEx, so that text follows whichever of the two
		/// changed last; setting Price to 5 and then PriceIn to 7 leaves PriceInEx built from 7.
		/// </summary>
		public double? Price { get => _price; set { if (SetProperty(ref _price, value, nameof(Price))) { RaisePropertyChanged(nameof(Price)); PriceInEx = UString.ConvertToVNNumber(_price.ToString(), 0); } } }

		public double? PriceIn { get => _priceIn; set { if (SetProperty(ref _priceIn, value, nameof(PriceIn))) { RaisePropertyChanged(nameof(PriceIn)); PriceInEx = UString.ConvertToVNNumber(_priceIn.ToString(), 0); } } }

		public string PriceInEx { get => _priceInEx; set { if (SetProperty(ref _priceInEx, value, nameof(PriceInEx))) { RaisePropertyChanged(nameof(PriceInEx)); } } }

		public double? Quantity { get => _quantity; set { if (SetProperty(ref _quantity, value, nameof(Quantity))) { RaisePropertyChanged(nameof(Quantity)); } } }

		/// <summary>
		/// Parses the new text with the default vi-VN separators (comma for decimals, period for
		/// thousands), so "1.234,5" sets Quantity to 1234.5. Text that fails to parse, including
		/// null, throws inside the try and is swallowed: QuantityEx keeps the typed text while
		/// Quantity keeps its old value. Setting Quantity directly does not update QuantityEx.
		/// </summary>
		public string QuantityEx { get => _quantityEx; set { if (SetProperty(ref _quantityEx, value, nameof(QuantityEx))) { RaisePropertyChanged(nameof(QuantityEx)); try { Quantity = double.Parse(_quantityEx, new CultureInfo("vi-VN", true)); } catch { } } } }

		public string Code { get => _code; set { if (SetProperty(ref _code, value, nameof(Code))) { RaisePropertyChanged(nameof(Code)); } } }

		public string Name { get => _name; set { if (SetProperty(ref _name, value, nameof(Name))) { RaisePropertyChanged(nameof(Name)); } } }

		public string ImageURI { get => _imageURI; set { if (SetProperty(ref _imageURI, value, nameof(ImageURI))) { RaisePropertyChanged(nameof(ImageURI)); } } }

		/// <summary>
		/// Amount is stored as given, not computed from Price and Quantity here; its setter only
		/// refreshes AmountEx.
		/// </summary>
		public double? Amount { get => _amount; set { if (SetProperty(ref _amount, value, nameof(Amount))) { RaisePropertyChanged(nameof(Amount)); AmountEx = UString.ConvertToVNNumber(_amount.ToString(), 0); } } }

		public string AmountEx { get => _amountEx; set { if (SetProperty(ref _amountEx, value, nameof(AmountEx))) { RaisePropertyChanged(nameof(AmountEx)); } } }

		public string UnitName { get; set; }

		public string StaffCode { get; set; }

		public string StaffName { get; set; }

		public string CustomerCode { get; set; }

		public string CustomerName { get; set; }

		public string VendorCode { get; set; }

		public string VendorName { get; set; }

		public bool? IsExpanded { get; set; }
		public bool? IsInput { get; set; }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }

		public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value, nameof(ChosenCaption))) { RaisePropertyChanged(nameof(ChosenCaption)); } } }

		public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value, nameof(ChosenColor))) { RaisePropertyChanged(nameof(ChosenColor)); } } }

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
