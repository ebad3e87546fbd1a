/*
 * Holds one sale order line as plain auto-properties. Although the class derives from
 * BindableBase, none of its setters calls SetProperty or RaisePropertyChanged, so assigning a
 * value here raises nothing.
 */
namespace sApp.Models
{
    public class sShop_T_SaleOrderDetail : sApp.Mvvm.BindableBase
    {
        public System.Guid Id { get; set; }
        public System.Guid? IdSaleOrder { get; set; }
        public System.Guid? IdProduct { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string ImageURI { get; set; }
        public long? PriceOut { get; set; }
        public long? Quantity { get; set; }
        /// <summary>
        /// Amount is not computed in this class: setting PriceOut to 20000 and Quantity to 3 leaves
        /// Amount as it was.
        /// </summary>
        public long? Amount { get; set; }
        public bool? IsCooking { get; set; }
        public bool? IsCooked { get; set; }
        public string Status { get; set; }
        public System.Guid? IdBranch { get; set; }
        public System.Guid? IdOrg { get; set; }
    }
}
