/*
 * Builds, in code, a card view that shows one word entry through bindings on that entry's binding
 * context: the word with its phonetic text and a speak icon, then the word type and the meaning,
 * followed by a thin separator line. Styles come from GetStyle, which checks the page's resources
 * before the application's. Tapping the speak icon runs a command taken from RecentItemsListView's
 * binding context and passes the tapped entry as the parameter.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.String;
using sApp.Favorite;

namespace sApp.Views
{
	public partial class HomePage : ContentPage
	{
		/// <summary>
		/// Checks the page's own resources first, then the application's. If the key is in neither
		/// dictionary, the application indexer fails. If the value is not a Style, the cast throws.
		/// </summary>
		private Style GetStyle(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (Style)value;
			return (Style)Application.Current.Resources[key];
		}

		private View CreateRecentItemView()
		{
			var itemLayout = new StackLayout();

			// Nothing sets this frame's BindingContext, so it inherits the entry's context; the
			// speak tap below reads it as its command parameter.
			var orderItem = new Frame
			{
				StyleId = "OrderItem",
				Style = GetStyle("FrameCardViewStyle"),
				VerticalOptions = LayoutOptions.Center,
				BorderColor = Color.Transparent
			};

			var frmItem = new StackLayout
			{
				StyleId = "frmItem",
				Style = GetStyle("CardViewStackLayoutStyle"),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(frmItem, 1);

			var headerGrid = new Grid
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(9, 0, 0, 0)
			};
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var wordGrid = new Grid();
			Grid.SetRow(wordGrid, 0);
			wordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			// Auto, star, Auto: the star column takes the spare width, which pushes the speak icon
			// in column 2 to the right edge.
			wordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			wordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var wordLabel = new Label
			{
				Style = GetStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.Chocolate
			};
			Grid.SetColumn(wordLabel, 0);
			wordLabel.SetBinding(Label.TextProperty, "EWord");
			wordGrid.Children.Add(wordLabel);

			var phoneticLabel = new Label
			{
				Style = GetStyle("MediumLabelStyle")
			};
			Grid.SetColumn(phoneticLabel, 0);
			var wordSpan = new Span();
			wordSpan.SetBinding(Span.TextProperty, "EWord");
			var phoneticSpan = new Span();
			phoneticSpan.SetBinding(Span.TextProperty, "Phonetic");
			var formattedText = new FormattedString();
			formattedText.Spans.Add(wordSpan);
			// A literal space span keeps the word and the phonetic text from running together,
			// giving "EWord Phonetic".
			formattedText.Spans.Add(new Span { Text = " " });
			formattedText.Spans.Add(phoneticSpan);
			phoneticLabel.FormattedText = formattedText;
			wordGrid.Children.Add(phoneticLabel);

			var speakLabel = new Label
			{
				Style = GetStyle("IconLabel19"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.Chocolate
			};
			Grid.SetColumn(speakLabel, 2);
			// The path "." with a constant source binds the text to the icon glyph value itself.
			speakLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.VolumeHigh));
			var speakTap = new TapGestureRecognizer();
			// The command is read from the list view's context rather than the entry's, because
			// the entry's context holds only word data.
			speakTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SpeakCommand", source: RecentItemsListView));
			speakTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			speakLabel.GestureRecognizers.Add(speakTap);
			wordGrid.Children.Add(speakLabel);

			headerGrid.Children.Add(wordGrid);
			frmItem.Children.Add(headerGrid);

			var wordTypeLabel = new Label
			{
				Style = GetStyle("SmallIGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(9, 0, 0, 0)
			};
			Grid.SetRow(wordTypeLabel, 1);
			wordTypeLabel.SetBinding(Label.TextProperty, "EWordType");
			frmItem.Children.Add(wordTypeLabel);

			var meaningLabel = new Label
			{
				Style = GetStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(9, 19, 9, 9)
			};
			Grid.SetRow(meaningLabel, 2);
			meaningLabel.SetBinding(Label.TextProperty, "EWordMeaning");
			frmItem.Children.Add(meaningLabel);

			orderItem.Content = frmItem;
			itemLayout.Children.Add(orderItem);

			// A one-unit-high gray line under each card, indented 9 on the left to match the
			// header margin.
			itemLayout.Children.Add(new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(9, 0, 0, 0)
			});

			return itemLayout;
		}
	}
}
