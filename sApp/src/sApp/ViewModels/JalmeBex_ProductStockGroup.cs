/*
 * Holds tag items under a group name, and the group is itself a list of those items.
 */
using System.Collections.Generic;
using sApp.Models;

namespace sApp.ViewModels
{
    public class JalmeBex_ProductStockGroup : List<JalmeBex_T_Tag>
    {
        public string GroupName { get; private set; }
        public List<JalmeBex_T_Tag> ProductStockItems { get; private set; }
        public JalmeBex_ProductStockGroup(string name, List<JalmeBex_T_Tag> productstocks) : base(productstocks)
        {
            GroupName = name;
            // The base constructor copied the items, so this original list and the group's own
            // contents change independently afterwards.
            this.ProductStockItems = productstocks;
        }
    }
}
