/*
 * Builds, in code, the header template for grouped product rows: a light-gray two-column grid with
 * the group's Key on the left and its Count followed by a fixed unit label on the right. Colors
 * and styles come through a lookup that tries the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using Syncfusion.DataSource;
using Syncfusion.XForms.ProgressBar;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;
using FFImageLoading.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using Corcav.Behaviors;
using Syncfusion.XForms.BadgeView;
using System.Windows.Input;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductStockView : ContentPage
    {
		private DataTemplate CreateGroupHeaderTemplate ()
		{
			return new DataTemplate (() =>
			{
				var grid = new Grid ();
				grid.BackgroundColor = (Color)FindStaticResource ("LightGrayColor");
				// Header height follows the Height of the element named stkGroupHeight on this
				// page rather than a fixed value.
				grid.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: this.FindByName ("stkGroupHeight")));
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				var keyStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				var keyLabel = new Label ();
				// Key and Count resolve against the binding context each header receives, not
				// against a product item.
				keyLabel.SetBinding (Label.TextProperty, new Binding ("Key"));
				keyLabel.Style = (Style)FindStaticResource ("MediumLabelStyle");
				keyLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				keyStack.Children.Add (keyLabel);
				grid.Children.Add (keyStack);

				var countStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				// Only countStack gets a column; keyStack sets none, so it stays in column 0.
				Grid.SetColumn (countStack, 1);
				var countLabel = new Label ();
				countLabel.SetBinding (Label.TextProperty, new Binding ("Count"));
				countLabel.Style = (Style)FindStaticResource ("MediumIGrayLabelStyle");
				countStack.Children.Add (countLabel);
				var unitLabel = new Label { Text = "sản phẩm" };
				unitLabel.Style = (Style)FindStaticResource ("MediumIGrayLabelStyle");
				countStack.Children.Add (unitLabel);
				grid.Children.Add (countStack);

				return grid;
			});
		}

		private object FindStaticResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
    }
}
