// The item-template loader JalmeBex_ProductStockMoveView creates for its list; the row is the page's own LoadDataTemplate.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockMoveView : ContentPage
    {
        private sealed class StoreMoveItemTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_ProductStockMoveView root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }
    }
}
