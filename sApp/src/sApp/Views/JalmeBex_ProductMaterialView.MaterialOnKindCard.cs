/*
 * Builds, in code, the visual tree for one card in a list of product materials by kind. Each card
 * has a gesture-aware wrapper around a colored card, which holds a picture and four caption/value
 * rows, an optional edit/delete panel and a thin separator line. LoadDataTemplate assembles the
 * tree, calling CreateInfoRow for each row and CreateActionFrame for each action panel, and all
 * three resolve styles through FindStyle. Data bindings use paths on the item's binding context,
 * while commands are bound to the list view's binding context so that actions reach the object
 * bound to the list rather than the item. The root field must be set before LoadDataTemplate runs,
 * because the gesture handler, the list-view lookup and page-level styles all go through it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class JalmeBex_ProductMaterialView : ContentPage
	{
		private sealed partial class MaterialOnKindCardTemplate
		{
			/// <summary>
			/// Page that owns this template: it supplies the gesture handler, the named list view
			/// and the first resource dictionary searched by FindStyle.
			/// </summary>
			internal JalmeBex_ProductMaterialView root;
			internal object LoadDataTemplate()
			{
				var gesturesContentView = new GesturesContentView();
				// Each call gets its own name scope on the wrapper, so the names registered below
				// belong to this card alone.
				var nameScope = new NameScope();
				NameScope.SetNameScope(gesturesContentView, nameScope);

				var orderItem = new Frame();
				var itemStack = new StackLayout();
				((INameScope)nameScope).RegisterName("OrderItem", orderItem);
				// StyleId is filled from the registered name only when nothing else has set it.
				if (orderItem.StyleId == null)
					orderItem.StyleId = "OrderItem";
				((INameScope)nameScope).RegisterName("frmItem", itemStack);
				if (itemStack.StyleId == null)
					itemStack.StyleId = "frmItem";

				gesturesContentView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
				// Every card sends its gestures to the one handler on the owning page. The
				// interests added below declare single tap, long press and double tap.
				gesturesContentView.GestureRecognized += root.GesturesContentView2_GestureRecognized;

				var gestures = new GestureCollection();
				var singleTapInterest = new GestureInterest();
				singleTapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.SingleTap);
				gestures.Add(singleTapInterest);
				var longPressInterest = new GestureInterest();
				longPressInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
				gestures.Add(longPressInterest);
				var doubleTapInterest = new GestureInterest();
				doubleTapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);
				gestures.Add(doubleTapInterest);
				gesturesContentView.SetValue(Gestures.InterestsProperty, gestures);

				// Kept as object because it is only used as a binding source, for the picture
				// command and both action commands.
				object listView = root.FindByName<object>("ProductMaterialOnKindListView");

				var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
				// Row 0 takes the remaining height for the card, and row 1 sizes itself to the
				// edit/delete panel.
				mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				Grid.SetRow(orderItem, 0);
				orderItem.Style = FindStyle("FrameCardViewStyleNoColor");
				// The card background follows the item's ChosenColor, so changing that property
				// recolors the card.
				orderItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

				var contentGrid = new Grid();
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var picture = new FFImageLoading.Forms.CachedImage
				{
					LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png"),
					DownsampleToViewSize = true,
					Aspect = Aspect.AspectFill
				};
				Grid.SetColumn(picture, 0);
				picture.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageURI");
				// Width and height both follow the text column's height, which keeps the picture
				// square and as tall as the rows beside it. For example, a 120-unit stack gives a
				// 120 by 120 picture.
				picture.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: itemStack));
				picture.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: itemStack));

				var pictureTap = new TapGestureRecognizer();
				// The command comes from the list view's binding context, while the parameter is
				// the card's own item, so the command receives the item whose picture was tapped.
				pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadMaterialPictureCommand", source: listView));
				pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
				picture.GestureRecognizers.Add(pictureTap);
				contentGrid.Children.Add(picture);

				Grid.SetColumn(itemStack, 1);
				itemStack.Style = FindStyle("CardViewStackLayoutStyle");

				// This hidden label keeps the item's Id in the card without showing it.
				var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
				idLabel.SetBinding(Label.TextProperty, "Id");
				itemStack.Children.Add(idLabel);

				itemStack.Children.Add(CreateInfoRow("Mã", "ProductMaterialCode"));
				itemStack.Children.Add(CreateInfoRow("Tên", "ProductMaterialName"));
				itemStack.Children.Add(CreateInfoRow("Loại", "MaterialKindName"));
				itemStack.Children.Add(CreateInfoRow("Ghi chú", "Note"));
				contentGrid.Children.Add(itemStack);

				orderItem.Content = contentGrid;
				mainGrid.Children.Add(orderItem);

				var extrasGrid = new Grid { BackgroundColor = Color.Transparent };
				Grid.SetRow(extrasGrid, 1);
				extrasGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				extrasGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The edit and delete panel is shown only while the item's IsDisplayExtra is true.
				extrasGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

				var editFrame = CreateActionFrame(listView, "BindingContext.EditCommand", global::sApp.Favorite.IconFont.Pen, "Chỉnh sửa", false);
				Grid.SetRow(editFrame, 0);
				extrasGrid.Children.Add(editFrame);

				// Delete uses the same frame layout as edit, but with a red icon.
				var deleteFrame = CreateActionFrame(listView, "BindingContext.DeletePartOnKindCommand", global::sApp.Favorite.IconFont.Delete, "Xóa", true);
				Grid.SetRow(deleteFrame, 1);
				extrasGrid.Children.Add(deleteFrame);

				mainGrid.Children.Add(extrasGrid);

				var stackTop = new StackLayout();
				stackTop.Children.Add(mainGrid);

				// A one-unit light gray line, inset 3 on the left, separates this card from the
				// next.
				var boxViewTop = new BoxView
				{
					HeightRequest = 1,
					BackgroundColor = Color.LightGray,
					Margin = new Thickness(3, 0, 0, 0)
				};
				stackTop.Children.Add(boxViewTop);

				gesturesContentView.Content = stackTop;
				return gesturesContentView;
			}

			/// <summary>
			/// Builds one caption/value row. The fixed caption sits at the left in an auto column,
			/// the bound value is right-aligned in the star column, and both are bottom-aligned.
			/// </summary>
			private Grid CreateInfoRow(string caption, string path)
			{
				var grid = new Grid { Margin = new Thickness(3) };
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var captionLabel = new Label
				{
					Text = caption,
					Style = FindStyle("MediumGrayLabelStyle"),
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.End
				};
				Grid.SetColumn(captionLabel, 0);
				grid.Children.Add(captionLabel);

				var valueLabel = new Label
				{
					Style = FindStyle("MediumBlackLabelStyle"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalOptions = LayoutOptions.End
				};
				valueLabel.SetBinding(Label.TextProperty, path);
				Grid.SetColumn(valueLabel, 1);
				grid.Children.Add(valueLabel);

				return grid;
			}

			/// <summary>
			/// Builds a tappable frame with an icon and a caption. The tap command is read from
			/// commandPath on the list view's binding context.
			/// </summary>
			private Frame CreateActionFrame(object listView, string commandPath, string icon, string text, bool redIcon)
			{
				var frame = new Frame
				{
					Style = FindStyle("FrameCardViewStyleNoColor"),
					Margin = new Thickness(3)
				};

				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: listView));
				frame.GestureRecognizers.Add(tap);

				var rowStack = new StackLayout
				{
					Style = FindStyle("CardViewStackLayoutStyle"),
					Orientation = StackOrientation.Horizontal
				};

				var iconLabel = new Label
				{
					Style = FindStyle("IconLabel14"),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// Binding path "." with the icon string as source shows that string itself as the
				// label text.
				iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
				// Only the delete action passes true; edit keeps the icon color from its style.
				if (redIcon)
					iconLabel.TextColor = Color.Red;
				rowStack.Children.Add(iconLabel);

				var textLabel = new Label
				{
					Text = text,
					Style = FindStyle("MediumGrayLabelStyle"),
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Center
				};
				rowStack.Children.Add(textLabel);

				var rootStack = new StackLayout();
				rootStack.Children.Add(rowStack);
				frame.Content = rootStack;
				return frame;
			}

			/// <summary>
			/// Looks up a style by key in the page's resources first, then in the application's. A
			/// key found on the page that holds something other than a Style yields null without
			/// the application being consulted. A key found nowhere also yields null, which leaves
			/// the element unstyled.
			/// </summary>
			private Style FindStyle(string key)
			{
				object value;
				if (root.Resources != null && root.Resources.TryGetValue(key, out value))
					return value as Style;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value as Style;
				return null;
			}
		}
	}
}
