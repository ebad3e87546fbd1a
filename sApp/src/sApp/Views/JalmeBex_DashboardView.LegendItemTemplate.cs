/*
 * Builds the template for one chart legend row: a 143-wide horizontal strip holding a colored
 * square, a name and a whole-number amount, all bound to the item's DataPoint and IconColor. The
 * name and amount turn bold while the point's IsExploded is true, through a converter looked up
 * first in the page's resources and then in the application's. Also defines that bool-to-bold
 * converter and one that divides a number by 1000 and adds "K".
 */
using Corcav.Behaviors;
using sApp.Favorite;
using Syncfusion.SfChart.XForms;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_DashboardView : ContentPage
	{
		private DataTemplate CreateLegendItemTemplate()
		{
			// The factory runs once per legend item, so each row gets its own controls.
			return new DataTemplate(() =>
			{
				var root = new StackLayout
				{
					Padding = new Thickness(1),
					Orientation = StackOrientation.Horizontal,
					WidthRequest = 143
				};
				root.SetBinding(VisualElement.BackgroundColorProperty, "DataPoint.LegendBackgroundColor");

				var icon = new BoxView
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 13,
					WidthRequest = 13,
					Margin = new OnPlatform<Thickness> { WinPhone = new Thickness(0, 4, 0, 0) }
				};
				icon.SetBinding(BoxView.ColorProperty, "IconColor");
				root.Children.Add(icon);

				var nameLabel = new Label
				{
					FontSize = 9,
					VerticalTextAlignment = TextAlignment.Center
				};
				nameLabel.SetBinding(Label.TextProperty, "DataPoint.Name");
				nameLabel.SetBinding(Label.FontAttributesProperty, new Binding("DataPoint.IsExploded", converter: FindConverter("boolToFontAttributesConverter")));
				root.Children.Add(nameLabel);

				var amountLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					FontSize = 9
				};
				// "{0:N0}" rounds to a whole number with group separators, e.g. 1234567.8 shows as
				// 1,234,568 in an en-US culture.
				amountLabel.SetBinding(Label.TextProperty, new Binding("DataPoint.Amount", stringFormat: "{0:N0}"));
				amountLabel.SetBinding(Label.FontAttributesProperty, new Binding("DataPoint.IsExploded", converter: FindConverter("boolToFontAttributesConverter")));
				root.Children.Add(amountLabel);

				return root;
			});
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources win when both dictionaries hold the key; a key missing from the
			// application dictionary throws instead of returning null.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return (IValueConverter)value;
			}
			return (IValueConverter)Application.Current.Resources[key];
		}
	}

	public class BoolToFontAttributesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast expects a bool; a null value throws.
            return (bool)value ? FontAttributes.Bold : FontAttributes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    public class NumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 25000 becomes "25" before formatting, so the result ends in "K".
            return UString.ConvertToVNNumber((System.Convert.ToDouble(value) / 1000).ToString(), 0) + "K";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
