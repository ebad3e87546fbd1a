// The item-template loader JalmeBex_SaleOrderEditView creates for its list; the row itself is built by the page.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderEditView : ContentPage
    {
        private sealed class ProductTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_SaleOrderEditView root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate().CreateContent();
            }
        }
    }
}
