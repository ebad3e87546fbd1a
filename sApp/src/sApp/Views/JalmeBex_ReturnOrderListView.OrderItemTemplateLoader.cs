// The item-template loader JalmeBex_ReturnOrderListView creates for its list; the order card is the page's LoadItemTemplate (.OrderCard.cs).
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
                return root.LoadItemTemplate();
            }
        }
    }
}
