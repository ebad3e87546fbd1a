/*
 * Carries the header of one receive order: ids, creation, order, input and package dates each
 * paired with a separate display string, customer and vendor details, status flags and scope ids.
 * Only OrderStatus, the two coordinates, ChosenCaption, ChosenColor and IsDisplayExtra notify
 * bindings on change. The other properties are plain auto-properties, so views bound to them do
 * not refresh when code changes them after binding.
 */
using System;

namespace elviZo.Models
{
    public class JalmeBex_T_ReceiveOrder : sApp.Mvvm.BindableBase
    {
		private string _latitude;
		private string _longtitude;
		private string _chosenCaption;
		private string _chosenColor;
		private string _customerName;
		private string _orderStatus;
		/// <summary>
		/// Starts at false, and the setter below rejects null, so this value is never null.
		/// </summary>
		private bool? _isDisplayExtra = false;

		public Guid Id { get; set; }

		public string OrderNo { get; set; }

		public DateTime? CreationDate { get; set; }

		/// <summary>
		/// Nothing here links a DateTime? to its Ex string; setting CreationDate leaves
		/// CreationDateEx unchanged, and the same holds for the order, input and package dates.
		/// </summary>
		public string CreationDateEx { get; set; }

		public DateTime? OrderDate { get; set; }

		public string OrderDateEx { get; set; }

		public DateTime? InputDate { get; set; }

		public string InputDateEx { get; set; }

		public DateTime? PackageDate { get; set; }

		public string PackageDateEx { get; set; }

		public string CustomerCode { get; set; }

		public string CustomerName { get; set; }

		public string CustomerPhone { get; set; }

		public string CustomerAddress { get; set; }

		public string VendorCode { get; set; }

		public string VendorName { get; set; }

		public string VendorAddress { get; set; }

		public bool? IsLocalOwner { get; set; }

		public bool? IsExpanded { get; set; }

		public bool? IsApproved { get; set; }

		public bool? IsFinished { get; set; }

		public long? IdOrderStatus { get; set; }

		public string OrderStatus { get => _orderStatus; set { if (SetProperty(ref _orderStatus, value, nameof(OrderStatus))) { RaisePropertyChanged(nameof(OrderStatus)); } } }

		public Guid? IdReceivePerson { get; set; }

		public Guid? IdProductOwner { get; set; }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }

		public string Latitude { get => _latitude; set { if (SetProperty(ref _latitude, value, nameof(Latitude))) { RaisePropertyChanged(nameof(Latitude)); } } }

		public string Longtitude { get => _longtitude; set { if (SetProperty(ref _longtitude, value, nameof(Longtitude))) { RaisePropertyChanged(nameof(Longtitude)); } } }

		public string ChosenCaption { get => _chosenCaption; set { if (SetProperty(ref _chosenCaption, value, nameof(ChosenCaption))) { RaisePropertyChanged(nameof(ChosenCaption)); } } }

		public string ChosenColor { get => _chosenColor; set { if (SetProperty(ref _chosenColor, value, nameof(ChosenColor))) { RaisePropertyChanged(nameof(ChosenColor)); } } }

		/// <summary>
		/// Assigning null is ignored and keeps the current value, so a binding that pushes null
		/// cannot clear the flag; only true or false reach SetProperty.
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
