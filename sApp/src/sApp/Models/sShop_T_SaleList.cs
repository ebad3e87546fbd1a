/*
 * Pairs one sale order header with its list of detail lines. Both properties start null and raise
 * no change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_T_SaleList : sApp.Mvvm.BindableBase
    {

        public Guid Id { set; get; }
        public sShop_T_SaleOrder SaleOrder { set; get; }
        public List<sShop_T_SaleOrderDetail> SaleList { set; get; }
    }
}
