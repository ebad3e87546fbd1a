// The item template JalmeBex_StaffView names and nothing holds: one plain row of the bound fields.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_StaffView : ContentPage
    {
        private sealed class StaffItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_StaffView root;

            internal object LoadDataTemplate()
            {
                var item = new StackLayout { Margin = new Thickness(3) };
                foreach (var path in new[] { "Code", "Name", "StaffTitle", "Department" })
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
