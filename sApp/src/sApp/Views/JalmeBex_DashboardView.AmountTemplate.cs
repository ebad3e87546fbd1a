/*
 * Builds a data template that gives each item a stack layout holding one styled label bound to the
 * item's Amount. The converter and style are looked up by key in the page's resources, then in the
 * application's.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_DashboardView : ContentPage
    {
        private DataTemplate CreateAmountTemplate()
        {
            return new DataTemplate(() =>
            {
                var amountLabel = new Label();
                // A missing key, or a resource of the wrong type, becomes null through the cast,
                // so Amount is shown unconverted.
                amountLabel.SetBinding(Label.TextProperty,
                    new Binding("Amount", converter: FindResource("labelConverter") as IValueConverter));
                amountLabel.Style = FindResource("SmallestBlackLabelStyle") as Style;

                var layout = new StackLayout();
                layout.Children.Add(amountLabel);
                return layout;
            });
        }

        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // The page's own entry wins, and the application dictionary is searched only when the
            // page lacks the key.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
