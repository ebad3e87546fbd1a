/*
 * Builds, in code, the visual card for one product in the page's item list; each card is wrapped
 * in a gesture view that reports taps, long presses and double taps to the page's handler.
 * LoadItemTemplate assembles the card from two helpers: CreateInfoRow for caption/value lines and
 * CreateActionFrame for tappable action rows. The display values bind to the item's
 * BindingContext. The commands bind through ItemsListView to the page-level context. Styles and
 * colors come from FindResource, which checks page resources before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;

namespace sApp.Views
{		
	public partial class JalmeBex_ProductView : ContentPage
	{		
		// Builds one product card of the items list.
		private View LoadItemTemplate ()
		{
			var orderItem = new StackLayout
			{
				StyleId = "OrderItem",
				Margin = new Thickness (3)
			};

			// The returned root is this gesture view, so any gesture on the card raises
			// GesturesContentView_GestureRecognized.
			var gesturesView = new GesturesContentView ();
			gesturesView.SetValue (GesturesContentView.ExcludeChildrenProperty, false);
			gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

			// Only the gesture types in this collection are reported to the handler.
			var interests = new GestureCollection ();
			interests.Add (new GestureInterest { GestureType = GestureType.SingleTap });
			interests.Add (new GestureInterest { GestureType = GestureType.LongPress });
			interests.Add (new GestureInterest { GestureType = GestureType.DoubleTap });
			gesturesView.SetValue (Gestures.InterestsProperty, interests);

			// Row 0 holds the product card; row 1 holds the action rows and sizes to them.
			var itemGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			itemGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			itemGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			// Product card
			var productFrame = new Frame
			{
				Style = FindResource<Style> ("FrameCardViewStyleNoColorNoMargin")
			};
			// The card's background follows the item's ChosenColor.
			productFrame.SetBinding (VisualElement.BackgroundColorProperty, "ChosenColor");

			var productGrid = new Grid ();
			productGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			productGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

			var frmItem = new StackLayout
			{
				StyleId = "frmItem",
				Style = FindResource<Style> ("CardViewStackLayoutStyle")
			};

			var image = new CachedImage
			{
				LoadingPlaceholder = ImageSource.FromFile ("nopicture.png"),
				DownsampleToViewSize = true,
				Aspect = Aspect.AspectFill
			};
			image.SetBinding (CachedImage.SourceProperty, "ImageURI");
			// Width and height both track frmItem's height, so the thumbnail is square and as tall
			// as the text column; a column laid out 120 high gives a 120 by 120 image.
			image.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: frmItem));
			image.SetBinding (VisualElement.WidthRequestProperty, new Binding ("Height", source: frmItem));

			var pictureTap = new TapGestureRecognizer ();
			// The command is read from the list's BindingContext, because the item's own context
			// is the product. The parameter below passes that product to the command.
			pictureTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.TakeAndUploadPictureCommand", source: ItemsListView));
			pictureTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
			image.GestureRecognizers.Add (pictureTap);
			productGrid.Children.Add (image, 0, 0);

			var idLabel = new Label
			{
				Style = FindResource<Style> ("MediumLabelStyle"),
				IsVisible = false
			};
			// The Id label is hidden and exists only to carry the bound value.
			idLabel.SetBinding (Label.TextProperty, "Id");
			frmItem.Children.Add (idLabel);

			frmItem.Children.Add (CreateInfoRow ("Mã sản phẩm", "Code"));
			frmItem.Children.Add (CreateInfoRow ("Tên sản phẩm", "Name"));
			frmItem.Children.Add (CreateInfoRow ("Đơn vị", "UnitName"));
			frmItem.Children.Add (CreateInfoRow ("Nhóm sản phẩm", "ProductGroupName"));

			var captionLabel = new Label
			{
				Style = FindResource<Style> ("IconLabel14"),
				TextColor = FindResource<Color> ("GrayColor"),
				Margin = new Thickness (3)
			};
			captionLabel.SetBinding (Label.TextProperty, "ChosenCaption");
			frmItem.Children.Add (captionLabel);

			productGrid.Children.Add (frmItem, 1, 0);
			productFrame.Content = productGrid;
			itemGrid.Children.Add (productFrame, 0, 0);

			// Extra actions
			var extraGrid = new Grid ();
			extraGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			extraGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			extraGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			// The whole action area shows or hides with the item's IsDisplayExtra.
			extraGrid.SetBinding (VisualElement.IsVisibleProperty, "IsDisplayExtra");

			// Edit goes in row 0 and Delete in row 2; row 1 stays empty.
			extraGrid.Children.Add (CreateActionFrame ("BindingContext.EditCommand", IconFont.Pen, null, "Chỉnh sửa"), 0, 0);
			extraGrid.Children.Add (CreateActionFrame ("BindingContext.DeleteCommand", IconFont.Delete, Color.Red, "Xóa"), 0, 2);

			itemGrid.Children.Add (extraGrid, 0, 1);
			orderItem.Children.Add (itemGrid);

			// Draws a thin gray line under each card as a separator.
			orderItem.Children.Add (new BoxView
			{
				HeightRequest = 1d,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness (3d, 3d, 0d, 0d)
			});

			gesturesView.Content = orderItem;
			return gesturesView;
		}

		/// <summary>
		/// Makes one line with a fixed caption on the left and, on the right, a value bound to
		/// valuePath on the current item.
		/// </summary>
		private Grid CreateInfoRow (string caption, string valuePath)
		{
			var grid = new Grid ();
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			// The caption column sizes to its text and the value column takes the rest of the
			// width, so values right-align at the card edge.
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

			var captionLabel = new Label
			{
				Text = caption,
				Style = FindResource<Style> ("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};
			grid.Children.Add (captionLabel, 0, 0);

			var valueLabel = new Label
			{
				Style = FindResource<Style> ("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			valueLabel.SetBinding (Label.TextProperty, valuePath);
			grid.Children.Add (valueLabel, 1, 0);

			return grid;
		}

		/// <summary>
		/// Makes a tappable card row whose command is bound by path on ItemsListView, with an icon
		/// glyph and a fixed caption; the tap passes no command parameter.
		/// </summary>
		private Frame CreateActionFrame (string commandPath, string icon, Color? iconColor, string caption)
		{
			var frame = new Frame
			{
				Style = FindResource<Style> ("FrameCardViewStyleNoColor"),
				Margin = new Thickness (3)
			};

			var tap = new TapGestureRecognizer ();
			tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding (commandPath, source: ItemsListView));
			frame.GestureRecognizers.Add (tap);

			var row = new StackLayout
			{
				Style = FindResource<Style> ("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal
			};

			var iconLabel = new Label
			{
				Style = FindResource<Style> ("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// A null iconColor leaves the color from the IconLabel14 style.
			if (iconColor.HasValue)
				iconLabel.TextColor = iconColor.Value;
			// Binding to "." with the icon string as its source shows that string itself as the
			// label text.
			iconLabel.SetBinding (Label.TextProperty, new Binding (".", source: icon));
			row.Children.Add (iconLabel);

			row.Children.Add (new Label
			{
				Text = caption,
				Style = FindResource<Style> ("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			});

			var container = new StackLayout ();
			container.Children.Add (row);
			frame.Content = container;
			return frame;
		}

		/// <summary>
		/// Looks the key up in the page's resources first, then in the application's. It returns
		/// default(T) when neither has the key. The cast throws if the stored value is not a T.
		/// </summary>
		private T FindResource<T> (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return (T)value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return (T)value;
			return default (T);
		}
	}
}
