/*
 * Carries one purchase order line for display, adding the product's code, name and unit to the
 * ids, price, quantity and amount. All members are plain auto-properties with no change
 * notification, and none is derived from another.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_V_PurchaseOrderDetail : sApp.Mvvm.BindableBase
    {
        public Guid Id { set; get; }
        public Guid? IdPurchaseOrder { set; get; }
        public Guid? IdProduct { set; get; }
        public string Code { set; get; }
        public string Name { set; get; }
        public string Unit { set; get; }
        public long? PriceIn { set; get; }
        public long? Quantity { set; get; }
        public long? Amount { set; get; }
        public string ExpiryDateEx { set; get; }
        public Guid? IdBranch { set; get; }
        public Guid? IdOrg { set; get; }
    }
}
