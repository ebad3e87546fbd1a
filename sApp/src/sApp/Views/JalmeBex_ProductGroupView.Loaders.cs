// The item-template loader JalmeBex_ProductGroupView creates for its list; the row is the page's own LoadDataTemplate.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductGroupView : ContentPage
    {
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_ProductGroupView root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate().CreateContent();
            }
        }
    }
}
