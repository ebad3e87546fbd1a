// The item-template loader JalmeBex_ProductPriceView names: the product card LoadItemTemplate builds (.ProductCard.cs).
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductPriceView : ContentPage
    {
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_ProductPriceView root;

            internal object LoadDataTemplate() => root.LoadItemTemplate();
        }
    }
}
