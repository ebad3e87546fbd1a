/*
 * Builds, in code, the header template for a grouped list: a two-column row whose left half shows
 * the group key and whose right half shows the item count followed by a fixed unit word. Colors
 * and styles come from page resources first, then application resources, and the row height
 * follows stkGroupHeight through a binding.
 */
namespace sApp.Views
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Text;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
	using global::System.Linq;
	using global::System.Threading.Tasks;
	using global::System.ComponentModel;
	using global::Syncfusion.ListView.XForms;
	using global::System.Collections.ObjectModel;
	using global::System.Collections;
	using global::sApp.Firebase.Database;
	using global::System.Threading;
	using global::Xamarin.Forms.Mvvm;
	using global::Newtonsoft.Json;
	using global::Xamarin.Essentials;
	using global::sApp.Models;
	using global::Rg.Plugins.Popup.Services;
	using global::System.Windows.Input;
	using global::sApp.ViewModels;
	public partial class JalmeBex_WorkTableView : global::Xamarin.Forms.ContentPage
	{
		/// <summary>
		/// Checks the page's own resources first; otherwise it indexes the application dictionary
		/// directly, so a key missing from both throws rather than returning null.
		/// </summary>
		private object GetStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private DataTemplate CreateGroupHeaderTemplate()
		{
			// The factory runs once for each header created, so every header gets its own grid and
			// labels.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					BackgroundColor = (Color)GetStaticResource("LightGrayColor")
				};
				// Binding to the Height of stkGroupHeight keeps each header as tall as that
				// element, even when its height changes.
				grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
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
					Style = (Style)GetStaticResource("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				// Key and Count are resolved against the header's binding context.
				keyLabel.SetBinding(Label.TextProperty, "Key");
				keyStack.Children.Add(keyLabel);
				grid.Children.Add(keyStack);

				var countStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				// Puts the count in the second equal-width column, while the key stack stays in
				// column 0 by default.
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
				grid.Children.Add(countStack);

				return grid;
			});
		}
	}
}
