/*
 * Groups one purchase order header with its list of detail lines. Both are plain auto-properties
 * that raise no change notification and start null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_T_PurchaseList : sApp.Mvvm.BindableBase
    {
        public Guid Id { set; get; }
        public sShop_T_PurchaseOrder PurchaseOrder { set; get; }
        public List<sShop_T_PurchaseOrderDetail> PurchaseList { set; get; }
    }
}
