/*
 * Groups a return order with its detail lines and a return code; these auto-properties raise no
 * change notification when assigned.
 */
using System;
using System.Collections.Generic;

namespace sApp.Models
{
    #region Model JalmeBex_T_ReturnOrderList
    public class JalmeBex_T_ReturnOrderList : Mvvm.BindableBase
    {
        public Guid Id { get; set; }
        public JalmeBex_T_ReturnOrder ReturnOrder { get; set; }
        public List<JalmeBex_T_ReturnOrderDetailEx> ReturnOrderDetailList { get; set; }

        public string ReturnCode { get; set; }

    }
    #endregion
}
