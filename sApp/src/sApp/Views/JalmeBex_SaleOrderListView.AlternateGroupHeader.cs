/*
 * Builds, in code, a data template whose grid shows each bound item's Key on the left and its
 * Count with a fixed caption on the right, styled with looked-up resources. Resource lookup tries
 * the page's own dictionary before the application's, so a page-level key overrides an
 * application-level one.
 */
using Corcav.Behaviors;
using sApp.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.SfNumericUpDown.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_SaleOrderListView : ContentPage
	{
		private DataTemplate CreateGroupHeaderTemplate()
		{
			// The factory runs once for each view created, so each header gets its own grid and
			// labels and none are shared.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					BackgroundColor = (Color)FindStaticResource("LightGrayColor")
				};
				// Height follows stkGroupHeight's Height, so resizing that element resizes every
				// header built from this template.
				grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var keyLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				var lblKey = new Label
				{
					Style = (Style)FindStaticResource("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				lblKey.SetBinding(Label.TextProperty, "Key");
				keyLayout.Children.Add(lblKey);
				grid.Children.Add(keyLayout);

				var countLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				// Without this the count layout would sit in column 0, on top of the key layout.
				Grid.SetColumn(countLayout, 1);
				var lblCount = new Label
				{
					Style = (Style)FindStaticResource("MediumIGrayLabelStyle")
				};
				lblCount.SetBinding(Label.TextProperty, "Count");
				countLayout.Children.Add(lblCount);
				var lblOrders = new Label
				{
					Text = "đơn hàng",
					Style = (Style)FindStaticResource("MediumIGrayLabelStyle")
				};
				countLayout.Children.Add(lblOrders);
				grid.Children.Add(countLayout);

				return grid;
			});
		}

		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// The indexer throws KeyNotFoundException when neither dictionary has the key, and the
			// casts above throw if the resource has another type.
			return Application.Current.Resources[key];
		}
	}
}
