/*
 * Builds in code the view for one legend entry on the sales dashboard page: a fixed-width
 * horizontal row holding a small colored square, a name label and a right-aligned value label,
 * each bound to the row's data. LoadDataTemplate first gets a converter through
 * FindStaticResource, which searches the parentValues elements in array order, then the page held
 * in root, then the application, and throws when none has the key. If parentValues or root is left
 * null, the lookup skips that level.
 */
namespace sApp.Views
{
    using System.Collections.Generic;
    using Xamarin.Forms;

    public partial class JalmeBex_DashboardSaleView : ContentPage
    {
        private sealed partial class LegendItemTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_DashboardSaleView root;
            internal object LoadDataTemplate()
            {
                // Resolved once and shared by both labels, so a missing key throws before any
                // element is built.
                var boolToFontAttributesConverter = (IValueConverter)FindStaticResource("boolToFontAttributesConverter");

                var legendItem = new StackLayout
                {
                    StyleId = "root",
                    Padding = new Thickness(1d),
                    Orientation = StackOrientation.Horizontal,
                    WidthRequest = 143d
                };
                // Paths are relative to each row's BindingContext: background, name, value and
                // font weight come from its DataPoint, while the square's color comes from
                // IconColor on the item itself.
                legendItem.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DataPoint.LegendBackgroundColor"));

                var icon = new BoxView
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 13d,
                    WidthRequest = 13d,
                    Margin = (Thickness)new OnPlatform<Thickness> { WinPhone = new Thickness(0d, 4d, 0d, 0d) }
                };
                icon.SetBinding(BoxView.ColorProperty, new Binding("IconColor"));
                legendItem.Children.Add(icon);

                var nameLabel = new Label
                {
                    FontSize = 9d,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("DataPoint.Name"));
                // Name and value share the same IsExploded binding, so both change font weight
                // together.
                nameLabel.SetBinding(Label.FontAttributesProperty, new Binding("DataPoint.IsExploded", converter: boolToFontAttributesConverter));
                legendItem.Children.Add(nameLabel);

                var valueLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontSize = 9d
                };
                valueLabel.SetBinding(Label.TextProperty, new Binding("DataPoint.Value"));
                valueLabel.SetBinding(Label.FontAttributesProperty, new Binding("DataPoint.IsExploded", converter: boolToFontAttributesConverter));
                legendItem.Children.Add(valueLabel);

                return legendItem;
            }

            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    // The first element holding the key wins; later parents, the page and the
                    // application are not consulted.
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var pageValue))
                {
                    return pageValue;
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // Reached only when the key is absent at every level searched.
                throw new KeyNotFoundException(key);
            }
        }
    }
}
