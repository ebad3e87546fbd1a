/*
 * Groups a JalmeBex_T_Promotion header with its detail lines and a return code; the plain
 * auto-properties raise no change notifications.
 */
using sApp.Mvvm;
using System;
using System.Collections.Generic;

namespace sApp.Models
{
    public class JalmeBex_T_PromotionList : BindableBase
    {
        public Guid Id { get; set; }
        public JalmeBex_T_Promotion Promotion { get; set; }
        public List<JalmeBex_T_PromotionDetail> PromotionDetails { get; set; }
        public string ReturnCode { get; set; }
    }
}
