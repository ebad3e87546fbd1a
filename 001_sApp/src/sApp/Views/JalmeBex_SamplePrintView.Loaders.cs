// The list loaders JalmeBex_SamplePrintView names: a plain header of the group key, and the page's own row template.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_SamplePrintView : ContentPage
    {
        private object LoadGroupHeaderTemplate()
        {
            var key = new Label { FontAttributes = FontAttributes.Bold, Margin = new Thickness(10, 5) };
            key.SetBinding(Label.TextProperty, "Key");
            return key;
        }

        private object LoadItemTemplate()
        {
            return LoadDataTemplate().CreateContent();
        }
    }
}
