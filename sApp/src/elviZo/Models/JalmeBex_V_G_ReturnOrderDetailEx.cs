/*
 * Flat row of return-order detail data: order number and date, product ids, price, quantity and
 * amount, staff and customer fields, and scope ids, with a long Id. It extends BindableBase, yet
 * only IsLocalOwner notifies through SetProperty and RaisePropertyChanged, so changes to any other
 * property after binding do not refresh a view.
 */
using System;

namespace elviZo.Models
{
    public class JalmeBex_V_G_ReturnOrderDetailEx : sApp.Mvvm.BindableBase
    {
		private bool? _isLocalOwner;

		public long Id { get; set; }

		public string OrderNo { get; set; }

		public DateTime? OrderDate { get; set; }

		public string OrderDateEx { get; set; }

		public Guid? IdProductOwner { get; set; }

		public Guid? IdProduct { get; set; }

		public double? Price { get; set; }

		public double? Quantity { get; set; }

		public double? Amount { get; set; }

		public string Code { get; set; }

		public string Name { get; set; }

		public string UnitName { get; set; }

		public string StaffCode { get; set; }

		public string StaffName { get; set; }

		public string CustomerCode { get; set; }

		public string CustomerName { get; set; }

		public bool? IsLocalOwner { get => _isLocalOwner; set { if (SetProperty(ref _isLocalOwner, value, nameof(IsLocalOwner))) { RaisePropertyChanged(nameof(IsLocalOwner)); } } }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }
    }
}
