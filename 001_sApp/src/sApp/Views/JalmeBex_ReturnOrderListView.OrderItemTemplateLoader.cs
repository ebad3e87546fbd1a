// The item-template loader JalmeBex_ReturnOrderListView creates for its list; the row itself is built by the page.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ReturnOrderListView : ContentPage
    {
        private sealed class OrderItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_ReturnOrderListView root;

            internal object LoadDataTemplate()
            {
                var item = new StackLayout();
                foreach (var path in new[] { "CustomerName", "OrderDateEx", "OrderStatus" })
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, path);
                    item.Children.Add(label);
                }
                return item;
            }
        }
    }
}
