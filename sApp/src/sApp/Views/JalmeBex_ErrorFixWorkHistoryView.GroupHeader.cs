/*
 * Builds a group header view in code as a two-column grid, with the bound Key on the left and the
 * bound Count plus a fixed unit label on the right. Styles and colours are looked up by key, first
 * in the page's resources and then in the application's.
 */
using Syncfusion.Data.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace sApp.Views
{
    public partial class JalmeBex_ErrorFixWorkHistoryView : ContentPage
	{
		/// <summary>
		/// Page resources win over application ones. It returns null when neither holds the key, so
		/// callers type-check or use "as".
		/// </summary>
		private object FindResource (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}

		private object CreateGroupHeaderView ()
		{
			var headerGrid = new Grid ();
			var background = FindResource ("LightGrayColor");
			// A missing key yields null, which fails this check and leaves the default background.
			if (background is Color)
				headerGrid.BackgroundColor = (Color)background;
			// The height follows stkGroupHeight's Height, so the header resizes with that element.
			headerGrid.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: stkGroupHeight));
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

			var keyStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			var keyLabel = new Label
			{
				Style = FindResource ("MediumLabelStyle") as Style,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			keyLabel.SetBinding (Label.TextProperty, "Key");
			keyStack.Children.Add (keyLabel);
			headerGrid.Children.Add (keyStack);

			var countStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			// The count goes in the right half, while keyStack stays in column 0 by default.
			Grid.SetColumn (countStack, 1);
			var countLabel = new Label
			{
				Style = FindResource ("MediumIGrayLabelStyle") as Style
			};
			countLabel.SetBinding (Label.TextProperty, "Count");
			countStack.Children.Add (countLabel);
			var unitLabel = new Label
			{
				Text = "công việc",
				Style = FindResource ("MediumIGrayLabelStyle") as Style
			};
			countStack.Children.Add (unitLabel);
			headerGrid.Children.Add (countStack);

			return headerGrid;
		}
	}
}
