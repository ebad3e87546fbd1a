/*
 * Builds the visual tree for one material entry in a list, in code. The tree is a card with a
 * tappable picture and a gesture-aware detail panel, above an optional delete card. Item values
 * come through bindings on the item's binding context. Commands are read from the binding context
 * of the page's "ItemsListView2" element, and the item's own binding context is passed as the
 * parameter. The root field must be set before LoadDataTemplate runs, because the page lookup, the
 * gesture handler and every style lookup go through it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;

namespace sApp.Views {
	public partial class JalmeBex_ProductSetupEditView : ContentPage {
		private sealed partial class MaterialItemTemplate {
			internal JalmeBex_ProductSetupEditView root;
			/// <summary>
			/// Every call returns a new orderItem tree, so each list cell gets its own controls and
			/// its own name scope.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var orderItem = new StackLayout ();
				// A new NameScope attached to orderItem keeps "OrderItem2" and "frmItem2" local to
				// this item, so the same names can be registered again for every cell.
				INameScope nameScope = new NameScope ();
				NameScope.SetNameScope (orderItem, nameScope);
				nameScope.RegisterName ("OrderItem2", orderItem);
				orderItem.StyleId = "OrderItem2";

				var productItem = new StackLayout ();
				nameScope.RegisterName ("frmItem2", productItem);
				productItem.StyleId = "frmItem2";

				// The list view is found on the page, not in this item's scope. This lets the
				// command bindings below reach the page-level binding context instead of the
				// item's.
				var itemsListView = root.FindByName<object> ("ItemsListView2");

				var layoutGrid = new Grid ();
				layoutGrid.HorizontalOptions = LayoutOptions.EndAndExpand;
				// Row 0 stretches to hold the material card; row 1 sizes to the delete area
				// beneath it.
				layoutGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
				layoutGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

				// Material card
				var materialFrame = new Frame ();
				Grid.SetRow (materialFrame, 0);
				materialFrame.Style = FindStyle ("FrameCardViewStyleNoColor");
				// The card's background follows the item's ChosenColor.
				materialFrame.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("ChosenColor"));

				var materialGrid = new Grid ();
				materialGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				materialGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var materialImage = new CachedImage ();
				Grid.SetColumn (materialImage, 0);
				materialImage.LoadingPlaceholder = "nopicture.png";
				materialImage.DownsampleToViewSize = true;
				materialImage.Aspect = Aspect.AspectFill;
				materialImage.SetBinding (CachedImage.SourceProperty, new Binding ("ImageURI"));
				// Width and height both follow the detail panel's height, so the picture stays
				// square beside it. For example, a panel 120 units tall gives a 120 by 120 image.
				materialImage.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: productItem));
				materialImage.SetBinding (VisualElement.WidthRequestProperty, new Binding ("Height", source: productItem));

				var takePictureTap = new TapGestureRecognizer ();
				takePictureTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.TakeAndUploadMaterialPictureCommand", source: itemsListView));
				// The parameter is the item shown in this cell, taken from orderItem's binding
				// context, so the page command knows which material to photograph.
				takePictureTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
				materialImage.GestureRecognizers.Add (takePictureTap);
				materialGrid.Children.Add (materialImage);

				var gestureView = new GesturesContentView ();
				Grid.SetColumn (gestureView, 1);
				gestureView.SetValue (GesturesContentView.ExcludeChildrenProperty, false);
				// The handler on the page receives the single-tap, long-press and double-tap
				// gestures listed below for the detail panel.
				gestureView.GestureRecognized += root.ProdutMaterialOnTag_GestureRecognized;
				var interests = new GestureCollection ();
				interests.Add (new GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.SingleTap });
				interests.Add (new GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.LongPress });
				interests.Add (new GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.DoubleTap });
				gestureView.SetValue (Gestures.InterestsProperty, interests);

				productItem.Style = FindStyle ("CardViewStackLayoutStyle");
				// OneWayToSource only writes the panel's HeightRequest into the item's "abc"
				// property; it never reads a value back from the item.
				productItem.SetBinding (VisualElement.HeightRequestProperty, new Binding ("abc", BindingMode.OneWayToSource));

				var idLabel = new Label ();
				idLabel.SetBinding (Label.TextProperty, new Binding ("Id"));
				idLabel.Style = FindStyle ("MediumLabelStyle");
				// The Id is bound but hidden, so it stays in the tree without being shown.
				idLabel.IsVisible = false;
				productItem.Children.Add (idLabel);

				productItem.Children.Add (CreateDetailRow ("Nguyên liệu", "ProductMaterialName"));
				productItem.Children.Add (CreateDetailRow ("Mã số", "SerialNumber"));
				productItem.Children.Add (CreateDetailRow ("Ghi chú", "Note"));

				gestureView.Content = productItem;
				materialGrid.Children.Add (gestureView);
				materialFrame.Content = materialGrid;
				layoutGrid.Children.Add (materialFrame);

				// Delete button
				var extraGrid = new Grid ();
				Grid.SetRow (extraGrid, 1);
				extraGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				extraGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				extraGrid.BackgroundColor = Color.Transparent;
				// The whole delete area is shown only while the item's IsDisplayExtra is true.
				extraGrid.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsDisplayExtra"));

				var deleteFrame = new Frame ();
				// The delete card sits in row 1 of extraGrid. Row 0 has Auto height and no
				// content, so it takes no space.
				Grid.SetRow (deleteFrame, 1);
				deleteFrame.Style = FindStyle ("FrameCardViewStyleNoColor");
				deleteFrame.Margin = new Thickness (3);

				var deleteTap = new TapGestureRecognizer ();
				deleteTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.DeleteProductMaterialOnTagCommand", source: itemsListView));
				// As with the picture tap, the item shown in this cell is passed to the page's
				// delete command.
				deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
				deleteFrame.GestureRecognizers.Add (deleteTap);

				var deleteContainer = new StackLayout ();
				var deleteLayout = new StackLayout ();
				deleteLayout.Style = FindStyle ("CardViewStackLayoutStyle");
				deleteLayout.Orientation = StackOrientation.Horizontal;

				var deleteIcon = new Label ();
				// The "." path binds the text to the IconFont.Delete value itself, not to a
				// property of it.
				deleteIcon.SetBinding (Label.TextProperty, new Binding (".", source: IconFont.Delete));
				deleteIcon.Style = FindStyle ("IconLabel14");
				deleteIcon.TextColor = Color.Red;
				deleteIcon.HorizontalOptions = LayoutOptions.Center;
				deleteIcon.VerticalOptions = LayoutOptions.Center;
				deleteLayout.Children.Add (deleteIcon);

				var deleteLabel = new Label ();
				deleteLabel.Text = "Xóa";
				deleteLabel.Style = FindStyle ("MediumGrayLabelStyle");
				deleteLabel.HorizontalOptions = LayoutOptions.Start;
				deleteLabel.HorizontalTextAlignment = TextAlignment.Start;
				deleteLabel.VerticalOptions = LayoutOptions.Center;
				deleteLayout.Children.Add (deleteLabel);

				deleteContainer.Children.Add (deleteLayout);
				deleteFrame.Content = deleteContainer;
				extraGrid.Children.Add (deleteFrame);
				layoutGrid.Children.Add (extraGrid);

				orderItem.Children.Add (layoutGrid);
				return orderItem;
			}

			/// <summary>
			/// Builds one caption/value row: a fixed caption in the auto-width column, and a bound
			/// value right-aligned in the remaining space.
			/// </summary>
			Grid CreateDetailRow (string caption, string valuePath)
			{
				var row = new Grid ();
				row.Margin = new Thickness (3);
				row.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				row.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var captionLabel = new Label ();
				Grid.SetColumn (captionLabel, 0);
				captionLabel.Text = caption;
				captionLabel.Style = FindStyle ("MediumGrayLabelStyle");
				captionLabel.HorizontalOptions = LayoutOptions.Start;
				captionLabel.HorizontalTextAlignment = TextAlignment.Start;
				captionLabel.VerticalOptions = LayoutOptions.End;
				row.Children.Add (captionLabel);

				var valueLabel = new Label ();
				Grid.SetColumn (valueLabel, 1);
				// valuePath is resolved against the item's binding context, the same one the
				// hidden Id label uses.
				valueLabel.SetBinding (Label.TextProperty, new Binding (valuePath));
				valueLabel.Style = FindStyle ("MediumBlackLabelStyle");
				valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				valueLabel.HorizontalTextAlignment = TextAlignment.End;
				valueLabel.VerticalOptions = LayoutOptions.End;
				row.Children.Add (valueLabel);

				return row;
			}

			/// <summary>
			/// Looks in the page resources first and then in the application resources, so a page
			/// can override an application-wide style with the same key.
			/// </summary>
			Style FindStyle (string key)
			{
				object style;
				if (root.Resources != null && root.Resources.TryGetValue (key, out style))
					return (Style)style;
				// The cast throws if the resource found under the key is not a Style.
				return (Style)Application.Current.Resources [key];
			}
		}
	}
}
