/*
 * Bundles a receive-order header, its detail lines and a ReturnCode; the list stays null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace elviZo.Models
{
    public class JalmeBex_T_ReceiveOrderList : sApp.Mvvm.BindableBase
    {
		public Guid Id { get; set; }

		public JalmeBex_T_ReceiveOrder ReceiveOrder { get; set; }

		public List<JalmeBex_T_ReceiveOrderDetailEx> ReceiveOrderDetailList { get; set; }

		public string ReturnCode { get; set; }
    }
}
