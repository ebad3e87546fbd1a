/*
 * Builds a group-header view in code for the dashboard page. The header is a two-column grid with
 * a bound Key on the left, and a bound Count plus a fixed caption on the right. Styles and colours
 * come from FindTemplateResource, which checks page resources before application resources. The
 * header's height follows the element named stkGroupHeight, so headers resize with it.
 */
using Xamarin.Forms;

namespace sApp.Views {
    
    
    /// <summary>
    /// JalmeBex_DashboardTechnicalView
    /// </summary>
    public partial class JalmeBex_DashboardTechnicalView : ContentPage {
        
        private object LoadDataTemplate() {
            var grid = new Grid
            {
                BackgroundColor = (Color)FindTemplateResource("LightGrayColor")
            };
            // A binding rather than a one-time copy, so later height changes on that element reach
            // every header.
            grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: this.FindByName<View>("stkGroupHeight")));
            // Two equal star columns split the width in half.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var keyStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            var keyLabel = new Label();
            // Key and Count have no explicit source, so they resolve against whatever binding
            // context each header receives.
            keyLabel.SetBinding(Label.TextProperty, new Binding("Key"));
            keyLabel.Style = (Style)FindTemplateResource("MediumLabelStyle");
            keyLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            keyStack.Children.Add(keyLabel);
            // keyStack gets no Grid.SetColumn call, so it sits in column 0 by default.
            grid.Children.Add(keyStack);

            var countStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(countStack, 1);
            var countLabel = new Label();
            countLabel.SetBinding(Label.TextProperty, new Binding("Count"));
            countLabel.Style = (Style)FindTemplateResource("MediumIGrayLabelStyle");
            countStack.Children.Add(countLabel);
            var jobsLabel = new Label
            {
                Text = "công việc"
            };
            jobsLabel.Style = (Style)FindTemplateResource("MediumIGrayLabelStyle");
            countStack.Children.Add(jobsLabel);
            grid.Children.Add(countStack);

            return grid;
        }

        private object FindTemplateResource(string key) {
            // Page-level resources win over application resources with the same key, and null is
            // returned when neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
