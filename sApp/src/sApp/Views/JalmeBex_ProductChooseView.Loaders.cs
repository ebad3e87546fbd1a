// The item-template loader JalmeBex_ProductChooseView.Layout.cs creates for its product list; it hands
// the row over to the page's own LoadOrderItemTemplate.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductChooseView : ContentPage
    {
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_ProductChooseView root;

            internal object LoadDataTemplate()
            {
                return root.LoadOrderItemTemplate();
            }
        }
    }
}
