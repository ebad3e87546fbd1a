/*
 * Builds, in code, the template for group header rows: a light gray two-column grid with the group
 * key on the left and the group count plus a fixed unit word on the right. Colors and styles come
 * from FindPageResource, which looks in the page's resources first and then in the application's.
 */
using Syncfusion.ListView.XForms;
using FFImageLoading.Forms;
using sApp.CustomRenderer;
using sApp.ViewModels;
using Syncfusion.XForms.PullToRefresh;
using Syncfusion.XForms.Buttons;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using Syncfusion.XForms.ComboBox;
using ZXing.Rendering;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Syncfusion.XForms.EffectsView;
using Syncfusion.SfChart.XForms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_PromotionView : ContentPage
	{
		private DataTemplate CreateGroupHeaderTemplate()
		{
			// The factory runs once for each header the list creates, so every header gets its own
			// controls and bindings.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					BackgroundColor = (Color)FindPageResource("LightGrayColor")
				};
				// The height follows the Height of stkGroupHeight, so resizing that element
				// resizes every header together.
				grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var keyLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				var keyLabel = new Label
				{
					Style = (Style)FindPageResource("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				keyLabel.SetBinding(Label.TextProperty, "Key");
				keyLayout.Children.Add(keyLabel);
				grid.Children.Add(keyLayout);

				var countLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				// Column 1 places the count in the right half. keyLayout stays in column 0 by
				// default.
				Grid.SetColumn(countLayout, 1);
				var countLabel = new Label
				{
					Style = (Style)FindPageResource("MediumIGrayLabelStyle")
				};
				// Key and Count are bound to the header's binding context, so the text updates
				// when that context changes.
				countLabel.SetBinding(Label.TextProperty, "Count");
				countLayout.Children.Add(countLabel);
				var unitLabel = new Label
				{
					Text = "chương trình",
					Style = (Style)FindPageResource("MediumIGrayLabelStyle")
				};
				countLayout.Children.Add(unitLabel);
				grid.Children.Add(countLayout);

				return grid;
			});
		}

		/// <summary>
		/// A page resource hides an application resource with the same key. A key found in neither
		/// makes the application indexer throw, and each caller's cast fails if the resource has
		/// the wrong type.
		/// </summary>
		private object FindPageResource(string key)
		{
			if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
