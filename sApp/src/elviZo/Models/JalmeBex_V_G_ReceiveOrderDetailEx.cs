/*
 * Flat row of receive-order detail data: order number and date, product ids, price, PackQuantity,
 * quantity and amount, staff and customer names, and scope ids. All properties are plain
 * auto-properties with no change notification, and Id is a long instead of the Guid used by
 * JalmeBex_T_ReceiveOrderDetailEx.
 */
using System;

namespace elviZo.Models
{
    public class JalmeBex_V_G_ReceiveOrderDetailEx
    {
		public long Id { get; set; }

		public string OrderNo { get; set; }

		public DateTime? OrderDate { get; set; }

		public string OrderDateEx { get; set; }

		public Guid? IdProductOwner { get; set; }

		public Guid? IdProduct { get; set; }

		public double? Price { get; set; }

		public double? PackQuantity { get; set; }

		public double? Quantity { get; set; }

		public double? Amount { get; set; }

		public string Code { get; set; }

		public string Name { get; set; }

		public string UnitName { get; set; }

		public string StaffCode { get; set; }

		public string StaffName { get; set; }

		public string CustomerCode { get; set; }

		public string CustomerName { get; set; }

		public Guid? IdShop { get; set; }

		public Guid? IdBranch { get; set; }

		public Guid? IdOrg { get; set; }
    }
}
