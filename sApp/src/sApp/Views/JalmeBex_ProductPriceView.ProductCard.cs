/*
 * Builds, in code, the card shown for each product in a list and handles the taps and long presses
 * made on it. LoadItemTemplate assembles the card: a frame holding a square picture beside
 * labelled detail rows, with a hidden pair of edit and delete actions below, all wrapped in a
 * gesture view. CreateFieldRow and CreateActionFrame build the repeated pieces, and FindResource
 * resolves every style. The picture and action taps bind to commands on ItemsListView's
 * BindingContext. The card's own gestures go to GesturesContentView_GestureRecognized, which sets
 * selection and highlight flags on the items of VmJalmeBex_ProductViewModel that the card bindings
 * display.
 */
using System;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using sApp.ViewModels;
using sApp.Models;
using sApp.Favorite;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class JalmeBex_ProductPriceView : ContentPage
	{
        /// <summary>
        /// Read by the gesture handler on every long press or single tap, so it must be assigned
        /// before any card can receive a gesture.
        /// </summary>
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

		/// <summary>
		/// Each call builds a new card with no data; every binding takes its value from whatever
		/// product becomes the returned view's BindingContext.
		/// </summary>
		private View LoadItemTemplate()
		{
			var orderItem = new StackLayout
			{
				StyleId = "OrderItem",
				Margin = new Thickness(3)
			};

			// Row 0 holds the card frame and row 1 the action grid, which stays hidden unless the
			// product's IsDisplayExtra is true.
			var content = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var itemFrame = new Frame { Style = (Style)FindResource("FrameCardViewStyleNoColorNoMargin") };
			Grid.SetRow(itemFrame, 0);
			itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			var itemGrid = new Grid();
			itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var details = new StackLayout
			{
				StyleId = "frmItem",
				Style = (Style)FindResource("CardViewStackLayoutStyle")
			};
			Grid.SetColumn(details, 1);

			var image = new CachedImage
			{
				LoadingPlaceholder = ImageSource.FromFile("nopicture.png"),
				DownsampleToViewSize = true,
				Aspect = Aspect.AspectFill
			};
			Grid.SetColumn(image, 0);
			image.SetBinding(CachedImage.SourceProperty, "ImageURI");
			// Width and height both follow the details column's height, so the picture is square:
			// details laid out 120 high give a 120 by 120 image, cropped to fill by AspectFill.
			image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: details));
			image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: details));

			var pictureTap = new TapGestureRecognizer();
			// The command comes from the list's BindingContext rather than the card's, while the
			// parameter is the product bound to this card, so one shared command learns which
			// product's picture to handle.
			pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadPictureCommand", source: ItemsListView));
			pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			image.GestureRecognizers.Add(pictureTap);
			itemGrid.Children.Add(image);

			var idLabel = new Label
			{
				Style = (Style)FindResource("MediumLabelStyle"),
				IsVisible = false
			};
			// Id is bound to a label that is never shown.
			idLabel.SetBinding(Label.TextProperty, "Id");
			details.Children.Add(idLabel);

			details.Children.Add(CreateFieldRow("Mã SP", "Code"));
			details.Children.Add(CreateFieldRow("Tên SP", "Name"));
			details.Children.Add(CreateFieldRow("Đơn vị", "UnitName"));
			details.Children.Add(CreateFieldRow("Chủng loại", "ProductKindName"));

			var chosenLabel = new Label
			{
				Style = (Style)FindResource("IconLabel14"),
				TextColor = (Color)FindResource("GrayColor"),
				Margin = new Thickness(3)
			};
			// ChosenCaption holds one of two checkbox icons, which the gesture handler swaps when
			// the card is selected or cleared.
			chosenLabel.SetBinding(Label.TextProperty, "ChosenCaption");
			details.Children.Add(chosenLabel);

			itemGrid.Children.Add(details);
			itemFrame.Content = itemGrid;
			content.Children.Add(itemFrame);

			var extra = new Grid();
			extra.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			extra.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			extra.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			Grid.SetRow(extra, 1);
			// The actions go in rows 1 and 2 of this three-row grid; row 0 gets no child and,
			// being Auto, takes no height.
			extra.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
			extra.Children.Add(CreateActionFrame(1, IconFont.Pen, null, "Chỉnh sửa", "BindingContext.EditCommand"));
			extra.Children.Add(CreateActionFrame(2, IconFont.Delete, Color.Red, "Xóa", "BindingContext.DeleteCommand"));
			content.Children.Add(extra);

			orderItem.Children.Add(content);
			// A one-unit light gray line separates consecutive cards.
			orderItem.Children.Add(new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(3, 3, 0, 0)
			});

			var root = new GesturesContentView();
			root.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
			root.GestureRecognized += GesturesContentView_GestureRecognized;

			GestureInterest CreateInterest(GestureType type)
			{
				var interest = new GestureInterest();
				interest.SetValue(GestureInterest.GestureTypeProperty, type);
				return interest;
			}

			// Single tap, long press and double tap are registered, but the handler has cases only
			// for the first two, so a double tap leaves the selection as it is.
			var interests = new GestureCollection
			{
				CreateInterest(GestureType.SingleTap),
				CreateInterest(GestureType.LongPress),
				CreateInterest(GestureType.DoubleTap)
			};
			root.SetValue(Gestures.InterestsProperty, interests);
			root.Content = orderItem;
			return root;
		}

		/// <summary>
		/// Builds one caption and value line: the fixed caption sits left in an Auto column, and
		/// the value, bound to path on the product, is pushed right in the Star column, both
		/// aligned to the bottom.
		/// </summary>
		private Grid CreateFieldRow(string caption, string path)
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var captionLabel = new Label
			{
				Text = caption,
				Style = (Style)FindResource("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetColumn(captionLabel, 0);
			grid.Children.Add(captionLabel);

			var valueLabel = new Label
			{
				Style = (Style)FindResource("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetColumn(valueLabel, 1);
			valueLabel.SetBinding(Label.TextProperty, path);
			grid.Children.Add(valueLabel);

			return grid;
		}

		/// <summary>
		/// row places the frame in the caller's grid, and commandPath is resolved against
		/// ItemsListView, so "BindingContext.EditCommand" reaches the command on the list's
		/// BindingContext.
		/// </summary>
		private Frame CreateActionFrame(int row, string icon, Color? iconColor, string caption, string commandPath)
		{
			var frame = new Frame
			{
				Style = (Style)FindResource("FrameCardViewStyleNoColor"),
				Margin = new Thickness(3)
			};
			Grid.SetRow(frame, row);

			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
			frame.GestureRecognizers.Add(tap);

			var iconLabel = new Label
			{
				Style = (Style)FindResource("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// A binding with path "." and the icon string as its source shows that string itself
			// as the label text.
			iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
			// With null, the text color from the IconLabel14 style stays.
			if (iconColor.HasValue)
				iconLabel.TextColor = iconColor.Value;

			var captionLabel = new Label
			{
				Text = caption,
				Style = (Style)FindResource("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};

			var actionRow = new StackLayout
			{
				Style = (Style)FindResource("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal
			};
			actionRow.Children.Add(iconLabel);
			actionRow.Children.Add(captionLabel);

			var body = new StackLayout();
			body.Children.Add(actionRow);
			frame.Content = body;
			return frame;
		}

		/// <summary>
		/// Looks in the page's own resources first and falls back to the application's, so a
		/// page-level entry with the same key wins.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // sender is the card's gesture view, whose BindingContext is the product the card
            // shows.
            var item =(JalmeBex_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All is used only to visit every item: each lambda returns true, so All never
                    // stops early. Clearing every item before marking the chosen one leaves
                    // exactly one card highlighted.
                    VmJalmeBex_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; c.ChosenCaption = IconFont.CheckboxBlankOutline; return true; });

                    VmJalmeBex_ProductViewModel.SelectedItem = item;
                    // The item is looked up again in Items by Id, so the flags are set on the
                    // collection's entry with that Id, which the card bindings observe.
                    VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = IconFont.CheckboxMarkedOutline;
                    break;
                // Single tap toggles: tapping an unselected card moves the selection there as a
                // long press does, and tapping the selected card clears the selection and every
                // highlight.
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // Any exception thrown while toggling is caught and discarded, leaving the
                    // flags as far as they had been set.
                    try
                    {
                        if (VmJalmeBex_ProductViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; c.ChosenCaption = IconFont.CheckboxBlankOutline; return true; });

                            VmJalmeBex_ProductViewModel.SelectedItem = item;
                            VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = IconFont.CheckboxMarkedOutline;
                        }
                        else
                        {
                            VmJalmeBex_ProductViewModel.SelectedItem = null;
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; c.ChosenCaption = IconFont.CheckboxBlankOutline; return true; });
                        }

                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
        }
	}
}
