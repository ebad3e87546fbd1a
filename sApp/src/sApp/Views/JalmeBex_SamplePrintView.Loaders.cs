// The list loaders JalmeBex_SamplePrintView names: the page's own group header and row templates.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_SamplePrintView : ContentPage
    {
        private object LoadGroupHeaderTemplate()
        {
            return CreateGroupHeaderTemplate().CreateContent();
        }

        private object LoadItemTemplate()
        {
            return LoadDataTemplate().CreateContent();
        }
    }
}
