/*
 * Builds the group header template for a grouped list on this page: each header shows the group
 * key on the left and the group's count with a fixed unit label on the right. Styles and colours
 * come through LookupResource, which checks the page's resources before the application's.
 */
using Corcav.Behaviors;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WorkTableView : ContentPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once for each header the list creates, so every header gets its own
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)LookupResource("LightGrayColor")
                };
                // Each header's height follows the Height of stkGroupHeight, so resizing that
                // element resizes all headers.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                // Two equal star columns split the width in half; keyStack has no column set, so
                // it stays in column 0.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var keyStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var keyLabel = new Label
                {
                    Style = (Style)LookupResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // "Key" and "Count" resolve against each header's binding context, which is
                // expected to be the group object.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyStack.Children.Add(keyLabel);
                grid.Children.Add(keyStack);

                var countStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Puts the count and its unit label in the right-hand column.
                Grid.SetColumn(countStack, 1);
                var countLabel = new Label
                {
                    Style = (Style)LookupResource("MediumIGrayLabelStyle")
                };
                countLabel.SetBinding(Label.TextProperty, "Count");
                countStack.Children.Add(countLabel);
                var unitLabel = new Label
                {
                    Text = "công việc",
                    Style = (Style)LookupResource("MediumIGrayLabelStyle")
                };
                countStack.Children.Add(unitLabel);
                grid.Children.Add(countStack);

                return grid;
            });
        }

        /// <summary>
        /// Page-level entries win over application-level ones with the same key; the casts at the
        /// call sites fail if the stored value has another type.
        /// </summary>
        private object LookupResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
