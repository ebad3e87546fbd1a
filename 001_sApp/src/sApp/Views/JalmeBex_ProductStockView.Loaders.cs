// The list loaders JalmeBex_ProductStockView names for its two tabs: the page's own group header, and a plain row of the tag.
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
            return LoadTagRow();
        }

        private object LoadSaleItemTemplate()
        {
            return LoadTagRow();
        }

        private View LoadTagRow()
        {
            var item = new StackLayout();
            var tag = new Label { Style = (Style)FindStaticResource("MediumBlackLabelStyle") };
            tag.SetBinding(Label.TextProperty, "Tag");
            item.Children.Add(tag);
            var product = new Label { Style = (Style)FindStaticResource("MediumGrayLabelStyle") };
            product.SetBinding(Label.TextProperty, "ProductName");
            item.Children.Add(product);
            return item;
        }
    }
}
