/*
 * Carries one purchase order line as plain auto-properties: the order and product it links by id,
 * plus its price, quantity and amount. These values are stored as given and are not computed from
 * each other here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_T_PurchaseOrderDetail : sApp.Mvvm.BindableBase
    {
        public Guid Id { set; get; }
        public Guid? IdPurchaseOrder { set; get; }
        public Guid? IdProduct { set; get; }
        public long? PriceIn { set; get; }
        public long? Quantity { set; get; }
        public long? Amount { set; get; }
        public string ExpiryDateEx { set; get; }
        public Guid? IdBranch { set; get; }
        public Guid? IdOrg { set; get; }
    }
}
