/*
 * Loads the page's controls from XAML and builds the list's group header template in code. Each
 * header is a two-column grid that shows the group key on the left and the item count plus a fixed
 * text label on the right. Its height follows the named grid stkGroupHeight. Styles and colors are
 * looked up in the page's resources first, then in the application's resources.
 */
using Xamarin.Forms;

namespace sApp.Views
{
	public partial class JalmeBex_MaintainWorkHistoryView : ContentPage
	{
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(JalmeBex_MaintainWorkHistoryView));
			stkGroupHeight = this.FindByName<global::Xamarin.Forms.Grid> ("stkGroupHeight");
			MaintainWorkHistoryListView = this.FindByName<global::Syncfusion.ListView.XForms.SfListView> ("MaintainWorkHistoryListView");
		}

		private DataTemplate CreateGroupHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				var headerGrid = new Grid
				{
					BackgroundColor = (Color)GetStaticResource("LightGrayColor")
				};
				// The header's height tracks the rendered Height of stkGroupHeight, so that field
				// must be set before any header is created.
				headerGrid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var keyStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				var keyLabel = new Label
				{
					Style = (Style)GetStaticResource("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				// Key and Count bind to whatever group object the list assigns as each header's
				// binding context.
				keyLabel.SetBinding(Label.TextProperty, "Key");
				keyStack.Children.Add(keyLabel);
				headerGrid.Children.Add(keyStack);

				var countStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				// This puts the count on the right; keyStack stays in the default column 0.
				Grid.SetColumn(countStack, 1);
				var countLabel = new Label
				{
					Style = (Style)GetStaticResource("MediumIGrayLabelStyle")
				};
				countLabel.SetBinding(Label.TextProperty, "Count");
				countStack.Children.Add(countLabel);
				var unitLabel = new Label
				{
					Text = "công việc",
					Style = (Style)GetStaticResource("MediumIGrayLabelStyle")
				};
				countStack.Children.Add(unitLabel);
				headerGrid.Children.Add(countStack);

				return headerGrid;
			});
		}

		private object GetStaticResource(string key)
		{
			// A key missing from both dictionaries makes the application indexer throw.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
