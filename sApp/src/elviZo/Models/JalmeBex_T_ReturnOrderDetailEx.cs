/*
 * Represents one editable line of a return order. Price, PriceOut and Amount push text from
 * UString.ConvertToVNNumber into PriceOutEx and AmountEx. QuantityEx and MixQuantityEx parse typed
 * text with vi-VN number rules into Quantity and MixQuantity, then write the formatted number back
 * into themselves. Notes, IsLocalOwner and the styling fields notify, while ids, names, staff and
 * customer fields are plain auto-properties.
 */
using System;
using System.Globalization;

namespace elviZo.Models
{
    public class JalmeBex_T_ReturnOrderDetailEx : sApp.Mvvm.BindableBase
    {
		private double? _priceOut;
		private string _priceOutEx;
		private double? _amount;
		private string _amountEx;
		private string _chosenCaption;
		private string _chosenColor;
		private bool? _isDisplayExtra;
		/// <summary>
		/// QuantityEx starts as "0" while Quantity starts null, so the two disagree until
		/// QuantityEx is assigned; MixQuantityEx and MixQuantity both start null.
		/// </summary>
		private string _quantityEx = "0";
		private double? _quantity;
		private double? _price;
		private bool? _isLocalOwner;
		private double? _mixQuantity;
		private string _mixQuantityEx;
		private string _notes;

		public Guid Id { get; set; }

		public Guid? MakeReturnOrderId { get; set; }

		public Guid? IdReturnOrder { get; set; }

		public Guid? IdProductOwner { get; set; }

		public Guid? IdProduct { get; set; }

		public string Tag { get; set; }

		/// <summary>
		/// Price and PriceOut share PriceOutEx, so that text follows whichever of the two changed
		/// last.
		/// </summary>
		public double? Price { get => _price; set { if (SetProperty(ref _price, value, nameof(Price))) { RaisePropertyChanged(nameof(Price)); PriceOutEx = UString.ConvertToVNNumber(_price.ToString(), 0); } } }

		public double? PriceOut { get => _priceOut; set { if (SetProperty(ref _priceOut, value, nameof(PriceOut))) { RaisePropertyChanged(nameof(PriceOut)); PriceOutEx = UString.ConvertToVNNumber(_priceOut.ToString(), 0); } } }

		public string PriceOutEx { get => _priceOutEx; set { if (SetProperty(ref _priceOutEx, value, nameof(PriceOutEx))) { RaisePropertyChanged(nameof(PriceOutEx)); } } }

		public double? Quantity { get => _quantity; set { if (SetProperty(ref _quantity, value, nameof(Quantity))) { RaisePropertyChanged(nameof(Quantity)); } } }

		/// <summary>
		/// After parsing, the setter assigns the formatted text back to QuantityEx, which re-enters
		/// this setter: if that text differs, it is parsed and formatted again, and the cycle stops
		/// once SetProperty returns false for unchanged text or a parse throws. For example, typing
		/// "1.500" sets Quantity to 1500 before the write-back. Failed or null input is swallowed,
		/// leaving Quantity unchanged.
		/// </summary>
		public string QuantityEx { get => _quantityEx; set { if (SetProperty(ref _quantityEx, value, nameof(QuantityEx))) { RaisePropertyChanged(nameof(QuantityEx)); try { Quantity = double.Parse(_quantityEx, new CultureInfo("vi-VN", true)); QuantityEx = UString.ConvertToVNNumber(Quantity.ToString(), 0); } catch { } } } }

		public double? MixQuantity { get => _mixQuantity; set { if (SetProperty(ref _mixQuantity, value, nameof(MixQuantity))) { RaisePropertyChanged(nameof(MixQuantity)); } } }

		/// <summary>
		/// Follows the same parse-then-reformat cycle as QuantityEx, feeding MixQuantity; setting
		/// MixQuantity directly leaves this text untouched.
		/// </summary>
		public string MixQuantityEx { get => _mixQuantityEx; set { if (SetProperty(ref _mixQuantityEx, value, nameof(MixQuantityEx))) { RaisePropertyChanged(nameof(MixQuantityEx)); try { MixQuantity = double.Parse(_mixQuantityEx, new CultureInfo("vi-VN", true)); MixQuantityEx = UString.ConvertToVNNumber(MixQuantity.ToString(), 0); } catch { } } } }

		/// <summary>
		/// Amount is stored as given, not computed from price and quantity here; its setter only
		/// refreshes AmountEx.
		/// </summary>
		public double? Amount { get => _amount; set { if (SetProperty(ref _amount, value, nameof(Amount))) { RaisePropertyChanged(nameof(Amount)); AmountEx = UString.ConvertToVNNumber(_amount.ToString(), 0); } } }

		public string AmountEx { get => _amountEx; set { if (SetProperty(ref _amountEx, value, nameof(AmountEx))) { RaisePropertyChanged(nameof(AmountEx)); } } }

		public string Code { get; set; }

		public string Name { get; set; }

		public string ImageURI { get; set; }

		public string UnitName { get; set; }

		public string StaffCode { get; set; }

		public string StaffName { get; set; }

		public string CustomerCode { get; set; }

		public string CustomerName { get; set; }

		public bool? IsLocalOwner { get => _isLocalOwner; set { if (SetProperty(ref _isLocalOwner, value, nameof(IsLocalOwner))) { RaisePropertyChanged(nameof(IsLocalOwner)); } } }

		public bool? IsExpanded { get; set; }

		public bool? IsOutput { get; set; }

		public string Notes { get => _notes; set { if (SetProperty(ref _notes, value, nameof(Notes))) { RaisePropertyChanged(nameof(Notes)); } } }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }

		public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value, nameof(ChosenCaption))) { RaisePropertyChanged(nameof(ChosenCaption)); } } }

		public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value, nameof(ChosenColor))) { RaisePropertyChanged(nameof(ChosenColor)); } } }

		/// <summary>
		/// Null is ignored; the flag starts null and cannot return to null once true or false is
		/// stored.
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
