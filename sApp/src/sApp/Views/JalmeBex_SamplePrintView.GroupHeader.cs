/*
 * Builds the runtime side of a page that shows a grouped Syncfusion list. __InitComponentRuntime
 * loads the XAML and stores the named view model, grid and list view in fields.
 * CreateGroupHeaderTemplate returns a template for group headers that reads the stored grid field.
 * FindStaticResource supplies the colors and styles, so the fields must be set before any header
 * is created.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_SamplePrintView : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // The element tree must be built before FindByName can find the named elements below.
            this.LoadFromXaml(typeof(JalmeBex_SamplePrintView));
            printSampleVM = this.FindByName<global::elviZo.ViewModels.JalmeBex_SamplePrintViewModel>("printSampleVM");
            stkGroupHeight = this.FindByName<Grid>("stkGroupHeight");
            SamplePrintListView = this.FindByName<SfListView>("SamplePrintListView");
        }

        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs for each header it creates, so each group header gets its own grid
            // and labels.
            return new DataTemplate(() =>
            {
                var headerGrid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource("LightGrayColor")
                };
                // Each header's height follows the Height of the stkGroupHeight grid, which is
                // read from the field when the header is built.
                headerGrid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                // Two equal star columns split the width in half: the group key sits in column 0
                // by default, and the count goes in column 1.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var keyStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var keyLabel = new Label();
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyLabel.Style = (Style)FindStaticResource("MediumLabelStyle");
                keyLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                keyStack.Children.Add(keyLabel);
                headerGrid.Children.Add(keyStack);

                var countStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Without this the count would overlap the key in column 0.
                Grid.SetColumn(countStack, 1);
                var countLabel = new Label();
                // The count and the fixed text after it are bound to the group item, so the number
                // changes with each group.
                countLabel.SetBinding(Label.TextProperty, "Count");
                countLabel.Style = (Style)FindStaticResource("MediumIGrayLabelStyle");
                countStack.Children.Add(countLabel);
                var sampleLabel = new Label
                {
                    Text = "mẫu in",
                    Style = (Style)FindStaticResource("MediumIGrayLabelStyle")
                };
                countStack.Children.Add(sampleLabel);
                headerGrid.Children.Add(countStack);

                return headerGrid;
            });
        }

        private object FindStaticResource(string key)
        {
            // The page's own dictionary is checked first, so a page resource overrides an
            // application resource with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
