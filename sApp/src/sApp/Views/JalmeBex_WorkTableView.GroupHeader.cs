/*
 * Builds the header template for rows whose binding context exposes Key and Count: a two-column
 * grid with the key on the left and the count plus a fixed word on the right. Styles and colors
 * are looked up by key, first in the view's resources and then in the application's. A missing key
 * throws.
 */
namespace sApp.Views {
    using Xamarin.Forms;

    public partial class JalmeBex_WorkTableView {

        private DataTemplate CreateGroupHeaderTemplate() {
            // The factory runs once for each header created, so every header gets its own controls
            // and bindings. A missing resource therefore fails when a header is built, not when
            // the template is created.
            return new DataTemplate(() => {
                var grid = new Grid {
                    BackgroundColor = (Color)FindStaticResource("LightGrayColor"),
                };
                // The header height tracks stkGroupHeight's Height, so headers resize whenever
                // that element does.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var keyLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                };
                var keyLabel = new Label {
                    Style = (Style)FindStaticResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyLayout.Children.Add(keyLabel);
                // No column is set here, so keyLayout stays in column 0.
                grid.Children.Add(keyLayout);

                var countLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                };
                // The two equal star columns split the width in half, and this puts the count in
                // the right half.
                Grid.SetColumn(countLayout, 1);
                var countLabel = new Label {
                    Style = (Style)FindStaticResource("MediumIGrayLabelStyle"),
                };
                countLabel.SetBinding(Label.TextProperty, "Count");
                countLayout.Children.Add(countLabel);
                countLayout.Children.Add(new Label {
                    Text = "công việc",
                    Style = (Style)FindStaticResource("MediumIGrayLabelStyle"),
                });
                grid.Children.Add(countLayout);

                return grid;
            });
        }

        private object FindStaticResource(string key) {
            object value;
            // Keys defined in the view's own resources win over application-wide ones with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            // Callers cast the result directly, so a resource of the wrong type fails with an
            // InvalidCastException instead.
            throw new System.Collections.Generic.KeyNotFoundException(key);
        }
    }
}
