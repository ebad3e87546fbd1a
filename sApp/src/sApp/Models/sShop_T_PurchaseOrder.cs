/*
 * Carries one purchase order's header fields as plain auto-properties with no change notification,
 * so later updates are not announced to bindings. OrderDate and OrderDateEx are separate values,
 * and setting one does not change the other.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_T_PurchaseOrder : sApp.Mvvm.BindableBase
    {
        public Guid Id { set; get; }
        public string PurchaseKind { set; get; }
        public string OrderNo { set; get; }
        public DateTime OrderDate { set; get; }
        public string OrderDateEx { set; get; }
        public Guid? IdVendor { set; get; }
        public Guid? IdStaff { set; get; }
        public long? IdOrderStatus { set; get; }
        public long? TotalAmount { set; get; }
        public bool IsFinished { set; get; }
        public Guid? IdBranch { set; get; }
        public Guid? IdOrg { set; get; }
    }
}
