// The item template JalmeBex_ProductPriceView names and nothing holds: one plain row of the bound fields.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductPriceView : ContentPage
    {
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_ProductPriceView root;

            internal object LoadDataTemplate()
            {
                var item = new StackLayout { Margin = new Thickness(3) };
                foreach (var path in new[] { "Code", "Name", "UnitName", "ProductKindName" })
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
