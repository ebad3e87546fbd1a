// The list loaders JalmeBex_ProductStockView names for its two tabs: the page's own group header, the in-stock card
// (CreateStockItemView) and the installed card (LoadStockItemTemplate).
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockView : ContentPage
    {
        private object LoadInputGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadSaleGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadInputItemTemplate()
        {
            return CreateStockItemView();
        }

        private object LoadSaleItemTemplate()
        {
            return LoadStockItemTemplate();
        }
    }
}
