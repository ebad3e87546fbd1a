// The item-template loader JalmeBex_ReturnOrderListView creates for its list; the row itself is built by the page.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ReturnOrderListView : ContentPage
    {
        private sealed class OrderStatusTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_ReturnOrderListView root;

            internal object LoadDataTemplate()
            {
                return root.CreateStatusItemTemplate().CreateContent();
            }
        }
    }
}
