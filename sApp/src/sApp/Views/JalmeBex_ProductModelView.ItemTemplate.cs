/*
 * Builds, in code, the template for each row of ItemsListView. Every row is a gesture-aware
 * container holding a card, a panel with edit and delete buttons, and a thin separator line. The
 * card shows a tappable picture beside stacked caption and value rows, all bound to properties of
 * the row's item. Tap commands bind through ItemsListView.BindingContext, so they come from the
 * page's context rather than the item. Gestures on the container go to
 * GesturesContentView_GestureRecognized, a handler declared elsewhere in this partial class.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using sApp.Favorite;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
	public partial class JalmeBex_ProductModelView : ContentPage
	{
		/// <summary>
		/// Returns a DataTemplate whose factory runs once for each row created. Every row therefore
		/// gets its own view tree and its own subscription to the gesture handler.
		/// </summary>
		DataTemplate LoadDataTemplate()
		{
			// The lambda reads the ItemsListView field each time it runs, not when
			// LoadDataTemplate is called. The field must be set before the list starts creating
			// rows.
			return new DataTemplate(() =>
			{
				var gcv = new GesturesContentView();
				gcv.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
				gcv.GestureRecognized += GesturesContentView_GestureRecognized;
				// Only single tap, long press and double tap are registered as interests, so only
				// these three gesture types are raised to the handler.
				gcv.SetValue(Gestures.InterestsProperty, new GestureCollection
				{
					new GestureInterest { GestureType = GestureType.SingleTap },
					new GestureInterest { GestureType = GestureType.LongPress },
					new GestureInterest { GestureType = GestureType.DoubleTap }
				});

				var rowLayout = new StackLayout();

				// The first row is star-sized and holds the card. The second row is auto-sized and
				// holds the edit and delete panel, so it takes no height while that panel is
				// hidden.
				var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
				mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });

				var frame = new Frame { Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColorNoMargin"] };
				// The card colour follows the item's ChosenColor, so the item itself decides how
				// its row is tinted.
				frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

				var g = new Grid();
				// Column 0 is auto-sized for the picture, and column 1 takes the remaining width
				// for the text stack.
				g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
				g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var stackLayout1 = new StackLayout { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"] };

				var img = new CachedImage()
				{
					LoadingPlaceholder = "nopicture.png",
					DownsampleToViewSize = true,
					Aspect = Aspect.AspectFill
				};
				img.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
				// Height and width are both bound to the text stack's Height, which keeps the
				// picture square with its side equal to the stack's rendered height. For example,
				// a 150-high stack gives a 150 by 150 picture.
				img.SetBinding(VisualElement.HeightRequestProperty, new Binding { Source = stackLayout1, Path = "Height" });
				img.SetBinding(VisualElement.WidthRequestProperty, new Binding { Source = stackLayout1, Path = "Height" });

				var gr = new TapGestureRecognizer();
				// The command comes from the list's binding context, not from the item, because a
				// row's own binding context is the item.
				gr.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = ItemsListView, Path = "BindingContext.TakeAndUploadModelPictureCommand" });
				// The frame inherits the row's binding context, so the tapped row's item is passed
				// as the command parameter.
				gr.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Source = frame, Path = "BindingContext" });

				img.GestureRecognizers.Add(gr);

				g.Children.Add(img, 0, 0);

				// The Id label is never visible but still carries the item's Id inside the row's
				// tree.
				var lblId = new Label { Style = (Style)Application.Current.Resources["MediumLabelStyle"], IsVisible = false };
				lblId.SetBinding(Label.TextProperty, new Binding("Id"));
				stackLayout1.Children.Add(lblId);

				// Each detail line uses the same pattern: an auto-width gray caption in column 0
				// and a right-aligned bound value in the star column. The name, kind and note
				// grids below repeat this for their own properties.
				var codeGrid = new Grid { Margin = new Thickness(3) };
				codeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
				codeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				codeGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Mã dòng máy", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0);
				var lblCode = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End };
				lblCode.SetBinding(Label.TextProperty, new Binding("Code"));
				codeGrid.Children.Add(lblCode, 1, 0);

				stackLayout1.Children.Add(codeGrid);

				var nameGrid = new Grid { Margin = new Thickness(3) };
				nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
				nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				nameGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Tên dòng máy", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0);
				var lblName = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End };
				lblName.SetBinding(Label.TextProperty, new Binding("Name"));
				nameGrid.Children.Add(lblName, 1, 0);

				stackLayout1.Children.Add(nameGrid);

				var kindGrid = new Grid { Margin = new Thickness(3) };
				kindGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
				kindGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				kindGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Chủng loại", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0);
				var lblKind = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End };
				lblKind.SetBinding(Label.TextProperty, new Binding("ProductKindName"));
				kindGrid.Children.Add(lblKind, 1, 0);

				stackLayout1.Children.Add(kindGrid);

				var noteGrid = new Grid { Margin = new Thickness(3) };
				noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
				noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				noteGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Ghi chú", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0);
				var lblNote = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End };
				lblNote.SetBinding(Label.TextProperty, new Binding("Note"));
				noteGrid.Children.Add(lblNote, 1, 0);

				stackLayout1.Children.Add(noteGrid);

				// This line sits under the detail grids and shows ChosenCaption in the icon style,
				// coloured with the GrayColor resource.
				var lblCaption = new Label { Style = (Style)Application.Current.Resources["IconLabel14"], TextColor = (Color)Application.Current.Resources["GrayColor"], Margin = new Thickness(3) };
				lblCaption.SetBinding(Label.TextProperty, new Binding("ChosenCaption"));
				stackLayout1.Children.Add(lblCaption);

				// The text stack goes into column 1 next to the picture. It is added after being
				// filled, though its Height binding on the picture was set earlier.
				g.Children.Add(stackLayout1, 1, 0);

				frame.Content = g;
				mainGrid.Children.Add(frame, 0, 0);

				// Two auto rows hold the edit button in row 0 and the delete button in row 1.
				var mg = new Grid
				{
					RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }, new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } },
					BackgroundColor = Color.Transparent
				};
				// IsDisplayExtra on the item shows or hides the edit and delete panel for that row
				// alone.
				mg.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

				var mframeEdit = new Frame { Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"], Margin = new Thickness(3) };
				var mgrEdit = new TapGestureRecognizer();
				// Unlike the picture tap, no CommandParameter is bound here. EditCommand receives
				// only what the tap recognizer supplies by default.
				mgrEdit.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = ItemsListView, Path = "BindingContext.EditCommand" });
				mframeEdit.GestureRecognizers.Add(mgrEdit);

				var mstacklayoutEdit = new StackLayout { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"], Orientation = StackOrientation.Horizontal };
				// The first label in the horizontal stack is an icon glyph from IconFont. The gray
				// text label follows it.
				mstacklayoutEdit.Children.Add(new Label
				{
					Style = (Style)Application.Current.Resources["IconLabel14"],
					Text = Favorite.IconFont.Pen,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				});
				mstacklayoutEdit.Children.Add(new Label
				{
					Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
					Text = "Chỉnh sửa",
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Center
				});

				// The horizontal stack is placed inside a plain StackLayout, and that wrapper
				// becomes the frame's content.
				var mwrapEdit = new StackLayout();
				mwrapEdit.Children.Add(mstacklayoutEdit);
				mframeEdit.Content = mwrapEdit;
				mg.Children.Add(mframeEdit, 0, 0);

				var mframeDelete = new Frame { Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"], Margin = new Thickness(3) };
				var mgrDelete = new TapGestureRecognizer();
				// Delete binds to DeleteCommand on the list's context in the same way as edit,
				// also without a parameter.
				mgrDelete.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = ItemsListView, Path = "BindingContext.DeleteCommand" });
				mframeDelete.GestureRecognizers.Add(mgrDelete);

				var mstacklayoutDelete = new StackLayout { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"], Orientation = StackOrientation.Horizontal };
				// Only the delete icon overrides its style colour, with red.
				mstacklayoutDelete.Children.Add(new Label
				{
					Style = (Style)Application.Current.Resources["IconLabel14"],
					Text = Favorite.IconFont.Delete,
					TextColor = Color.Red,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				});
				mstacklayoutDelete.Children.Add(new Label
				{
					Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
					Text = "Xóa",
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Center
				});

				var mwrapDelete = new StackLayout();
				mwrapDelete.Children.Add(mstacklayoutDelete);
				mframeDelete.Content = mwrapDelete;
				mg.Children.Add(mframeDelete, 0, 1);

				// The button panel is placed in mainGrid's auto row, directly beneath the card.
				mainGrid.Children.Add(mg, 0, 1);

				rowLayout.Children.Add(mainGrid);
				// A one-unit-high light gray BoxView, inset 3 from the left, separates this row
				// from the next.
				rowLayout.Children.Add(new BoxView() { HeightRequest = 1, BackgroundColor = Color.LightGray, Margin = new Thickness(3, 0, 0, 0) });

				// The gesture container is the row's root, so its gesture interests apply over the
				// whole row, including the card and buttons.
				gcv.Content = rowLayout;
				return gcv;
			});
		}
	}
}
