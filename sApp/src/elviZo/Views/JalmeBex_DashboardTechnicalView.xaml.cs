/*
 * Builds a page's group headers in code, resolving styles and colors through FindStaticResource,
 * which checks page resources before application ones, into a two-column grid bound to a group's
 * Key and Count.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_DashboardTechnicalView : ContentPage
	{
		public JalmeBex_DashboardTechnicalView()
		{
			InitializeComponent();
		}

		private object FindStaticResource(string key)
		{
			object value;
			// A key missing from both dictionaries returns null instead of throwing.
			if (Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private View CreateGroupHeaderView()
		{
			var grid = new Grid();
			var background = FindStaticResource("LightGrayColor");
			// An absent or non-Color value keeps the default background.
			if (background is Color)
				grid.BackgroundColor = (Color)background;
			// Header height tracks stkGroupHeight's Height.
			grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var keyStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			// A missing style becomes null via the as cast, keeping default label styling.
			var keyLabel = new Label
			{
				Style = FindStaticResource("MediumLabelStyle") as Style,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			keyLabel.SetBinding(Label.TextProperty, "Key");
			keyStack.Children.Add(keyLabel);
			grid.Children.Add(keyStack);

			var countStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			// Column 1 is the right half; keyStack stays in column 0 by default.
			Grid.SetColumn(countStack, 1);
			var countLabel = new Label
			{
				Style = FindStaticResource("MediumIGrayLabelStyle") as Style
			};
			countLabel.SetBinding(Label.TextProperty, "Count");
			countStack.Children.Add(countLabel);
			var unitLabel = new Label
			{
				Text = "công việc",
				Style = FindStaticResource("MediumIGrayLabelStyle") as Style
			};
			// The unit label follows the bound count in the same horizontal row.
			countStack.Children.Add(unitLabel);
			grid.Children.Add(countStack);

			return grid;
		}
	}
}
