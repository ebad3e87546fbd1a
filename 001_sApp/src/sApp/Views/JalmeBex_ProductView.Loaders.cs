// The item template JalmeBex_ProductView names and nothing holds: one plain row of the bound fields.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductView : ContentPage
    {
        private object LoadItemTemplate()
        {
            var item = new StackLayout { Margin = new Thickness(3) };
            foreach (var path in new[] { "Code", "Name", "UnitName", "ProductGroupName" })
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, path);
                item.Children.Add(label);
            }
            return item;
        }
    }
}
