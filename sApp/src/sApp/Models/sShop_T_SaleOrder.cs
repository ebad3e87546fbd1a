/*
 * Carries one sale order's header as plain auto-properties without change notification. Amount is
 * a long, while DiscountPercent, DiscountAmount and TotalAmount are float. Nothing here computes
 * the total from the amount and discounts, so each value holds whatever the caller assigns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_T_SaleOrder : sApp.Mvvm.BindableBase
    {
        public Guid Id { set; get; }
        public string SaleKind { set; get; }
        public string OrderNo { set; get; }
        public DateTime OrderDate { set; get; }
        public string OrderDateEx { set; get; }
        public Guid? IdCustomer { set; get; }
        public Guid? IdStaff { set; get; }
        public Guid? IdTable { set; get; }
        public long? IdOrderStatus { set; get; }
        public long? Amount { set; get; }
        public float? DiscountPercent { set; get; }
        public float? DiscountAmount { set; get; }
        public float? TotalAmount { set; get; }
        public bool IsFinished { set; get; }
        public Guid? IdShop { set; get; }
        public Guid? IdBranch { set; get; }
        public Guid? IdOrg { set; get; }
    }
}
