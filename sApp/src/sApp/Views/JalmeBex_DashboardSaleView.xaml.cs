/*
 * Defines a page whose layout comes from its compiled XAML, plus code that builds chart legend
 * rows. Each row is a horizontal strip with a small coloured square, a name and a value, all bound
 * to the legend item. The name and value switch font attributes through a converter when their
 * point's IsExploded flag changes. That converter is looked up by key in the page's resources
 * first, then in the application's.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_DashboardSaleView : ContentPage
	{
		public JalmeBex_DashboardSaleView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The factory runs once per legend item, so the converter lookup repeats for every row
		/// created.
		/// </summary>
		private DataTemplate CreateLegendItemTemplate()
		{
			return new DataTemplate(() =>
			{
				IValueConverter boolToFontAttributesConverter = FindConverter("boolToFontAttributesConverter");

				var root = new StackLayout
				{
					Padding = new Thickness(1),
					Orientation = StackOrientation.Horizontal,
					WidthRequest = 143
				};
				root.SetBinding(VisualElement.BackgroundColorProperty, "DataPoint.LegendBackgroundColor");

				// Only WinPhone gets a top offset; other platforms fall back to the default zero
				// thickness.
				var iconMargin = new OnPlatform<Thickness>();
#pragma warning disable CS0618
				iconMargin.WinPhone = new Thickness(0, 4, 0, 0);
#pragma warning restore CS0618

				var icon = new BoxView
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 13,
					WidthRequest = 13,
					Margin = (Thickness)iconMargin
				};
				icon.SetBinding(BoxView.ColorProperty, "IconColor");
				root.Children.Add(icon);

				var nameLabel = new Label
				{
					FontSize = 9,
					VerticalTextAlignment = TextAlignment.Center
				};
				nameLabel.SetBinding(Label.TextProperty, "DataPoint.Name");
				// Name and value share this binding, so both restyle together.
				nameLabel.SetBinding(Label.FontAttributesProperty, new Binding("DataPoint.IsExploded", converter: boolToFontAttributesConverter));
				root.Children.Add(nameLabel);

				var valueLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					FontSize = 9
				};
				valueLabel.SetBinding(Label.TextProperty, "DataPoint.Value");
				valueLabel.SetBinding(Label.FontAttributesProperty, new Binding("DataPoint.IsExploded", converter: boolToFontAttributesConverter));
				root.Children.Add(valueLabel);

				return root;
			});
		}

		private IValueConverter FindConverter(string key)
		{
			object value;
			// A page resource with this key shadows an application one, and a non-converter value
			// returns null without checking the application.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			return null;
		}
	}
}
