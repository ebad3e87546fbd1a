/*
 * Builds, in code, the visual tree for one entry in the page's product-part list. A gesture
 * wrapper holds a card with a picture and text rows, an action panel shown on demand, and a thin
 * separator. Item values come from bindings to the entry's own properties. The picture tap and the
 * action buttons instead bind to commands on the BindingContext of the page's
 * "ProductPartOnKindListView" element. Styles are looked up first in the page's resources and then
 * in the application's, so root must be assigned before LoadDataTemplate runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using sApp.Favorite;
namespace sApp.Views {
    
    
    public partial class JalmeBex_ProductPartView : ContentPage {
        private sealed partial class PartOnKindCardTemplate {
            /// <summary>
            /// Owning page, read for its resources, for the list view lookup and for the gesture
            /// handler. LoadDataTemplate dereferences it without a null check.
            /// </summary>
            internal JalmeBex_ProductPartView root;

            /// <summary>
            /// Creates a new, independent tree on every call, so each list entry gets its own
            /// controls, name scope and bindings. The returned object is the gesture wrapper
            /// holding all other content.
            /// </summary>
            internal object LoadDataTemplate() {
                XLabs.Forms.Controls.GesturesContentView gestureView = new XLabs.Forms.Controls.GesturesContentView();
                // A fresh name scope per entry keeps the names registered below local to that
                // entry, so identical names in different entries do not collide.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(gestureView, nameScope);

                StackLayout layout = new StackLayout();
                Grid cardGrid = new Grid();
                Frame itemFrame = new Frame();
                Grid itemGrid = new Grid();
                StackLayout infoStack = new StackLayout();

                // StyleId receives the registered name only while it is still null, so an id
                // assigned earlier is kept.
                nameScope.RegisterName("OrderItem", itemFrame);
                if ((itemFrame.StyleId == null)) {
                    itemFrame.StyleId = "OrderItem";
                }
                nameScope.RegisterName("frmItem", infoStack);
                if ((infoStack.StyleId == null)) {
                    infoStack.StyleId = "frmItem";
                }

                // Looked up once per entry and used as the Source of the command bindings.
                // Commands therefore resolve against the list view's BindingContext rather than
                // the entry's data.
                object partListView = root.FindByName<object>("ProductPartOnKindListView");

                // With ExcludeChildren false, the wrapper also handles gestures that begin over
                // its children. Single tap, long press and double tap are all sent to the same
                // page handler.
                gestureView.ExcludeChildren = false;
                gestureView.GestureRecognized += root.GesturesContentView2_GestureRecognized;
                XLabs.Forms.Behaviors.GestureCollection interests = new XLabs.Forms.Behaviors.GestureCollection();
                XLabs.Forms.Behaviors.GestureInterest tapInterest = new XLabs.Forms.Behaviors.GestureInterest();
                tapInterest.GestureType = XLabs.Forms.Controls.GestureType.SingleTap;
                interests.Add(tapInterest);
                XLabs.Forms.Behaviors.GestureInterest longPressInterest = new XLabs.Forms.Behaviors.GestureInterest();
                longPressInterest.GestureType = XLabs.Forms.Controls.GestureType.LongPress;
                interests.Add(longPressInterest);
                XLabs.Forms.Behaviors.GestureInterest doubleTapInterest = new XLabs.Forms.Behaviors.GestureInterest();
                doubleTapInterest.GestureType = XLabs.Forms.Controls.GestureType.DoubleTap;
                interests.Add(doubleTapInterest);
                gestureView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

                // Row 0 (star) holds the main card; row 1 (auto) holds the action panel and takes
                // no space while that panel is hidden.
                cardGrid.HorizontalOptions = LayoutOptions.EndAndExpand;
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid.SetRow(itemFrame, 0);
                itemFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                // The card background follows the entry's ChosenColor, so the view model can
                // recolour an entry, for example to mark a selection.
                itemFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The picture shows a local placeholder while the bound ImageURI loads and is
                // downsampled to its on-screen size.
                FFImageLoading.Forms.CachedImage partImage = new FFImageLoading.Forms.CachedImage();
                Grid.SetColumn(partImage, 0);
                partImage.LoadingPlaceholder = "nopicture.png";
                partImage.DownsampleToViewSize = true;
                partImage.Aspect = Aspect.AspectFill;
                partImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageURI"));
                // Width and height are both bound to the text column's height, keeping the picture
                // square and as tall as the text. Three rows of about 20 units each give roughly a
                // 60 by 60 picture.
                partImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: infoStack));
                partImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: infoStack));
                TapGestureRecognizer pictureTap = new TapGestureRecognizer();
                // Tapping the picture runs the list-level TakeAndUploadPartPictureCommand. The
                // parameter is the card frame's BindingContext, which is the entry's data object.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadPartPictureCommand", source: partListView));
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: itemFrame));
                partImage.GestureRecognizers.Add(pictureTap);
                itemGrid.Children.Add(partImage);

                Grid.SetColumn(infoStack, 1);
                infoStack.Style = FindStyle("CardViewStackLayoutStyle");

                // Id is bound but never displayed, so the entry's identifier is present in the
                // tree without showing to the user.
                Label idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                idLabel.Style = FindStyle("MediumLabelStyle");
                idLabel.IsVisible = false;
                infoStack.Children.Add(idLabel);

                // Each call adds a caption-and-value row; the rows appear top to bottom in the
                // order they are added.
                infoStack.Children.Add(CreateInfoRow("Mã", "ProductPartCode"));
                infoStack.Children.Add(CreateInfoRow("Tên", "ProductPartName"));
                infoStack.Children.Add(CreateInfoRow("Ghi chú", "Note"));

                itemGrid.Children.Add(infoStack);
                itemFrame.Content = itemGrid;
                cardGrid.Children.Add(itemFrame);

                Grid extraGrid = new Grid();
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.BackgroundColor = Color.Transparent;
                // The action panel appears only while the entry's IsDisplayExtra is true, letting
                // the view model expand one entry at a time.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

                // The three actions occupy rows 0, 1 and 2 of the panel. Only the delete icon gets
                // an explicit colour; the others keep the icon style's colour.
                extraGrid.Children.Add(CreateActionFrame(0, "BindingContext.EditCommand", partListView, IconFont.Pen, null, "Chỉnh sửa"));
                extraGrid.Children.Add(CreateActionFrame(1, "BindingContext.UpdateCarePeriodCommand", partListView, IconFont.Update, null, "Cập nhật bảo trì"));
                extraGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeletePartOnKindCommand", partListView, IconFont.Delete, Color.Red, "Xóa"));

                cardGrid.Children.Add(extraGrid);
                layout.Children.Add(cardGrid);

                // A one-unit-high grey line under each entry, inset 3 units on the left.
                BoxView separator = new BoxView();
                separator.HeightRequest = 1;
                separator.BackgroundColor = Color.LightGray;
                separator.Margin = new Thickness(3, 0, 0, 0);
                layout.Children.Add(separator);

                gestureView.Content = layout;
                return gestureView;
            }

            /// <summary>
            /// Returns a two-column row: a fixed caption left-aligned in an auto-width column, and
            /// a value bound to valuePath right-aligned in the remaining width.
            /// </summary>
            private Grid CreateInfoRow(string caption, string valuePath) {
                Grid rowGrid = new Grid();
                rowGrid.Margin = new Thickness(3);
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                Label captionLabel = new Label();
                Grid.SetColumn(captionLabel, 0);
                captionLabel.Text = caption;
                captionLabel.Style = FindStyle("MediumGrayLabelStyle");
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.End;
                rowGrid.Children.Add(captionLabel);

                Label valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                valueLabel.Style = FindStyle("MediumBlackLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                rowGrid.Children.Add(valueLabel);

                return rowGrid;
            }

            /// <summary>
            /// Builds one tappable action card whose command is read from commandSource along
            /// commandPath. Only the command is bound; no command parameter is set here.
            /// </summary>
            private Frame CreateActionFrame(int row, string commandPath, object commandSource, string icon, Color? iconColor, string text) {
                Frame actionFrame = new Frame();
                Grid.SetRow(actionFrame, row);
                actionFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                actionFrame.Margin = new Thickness(3);

                TapGestureRecognizer actionTap = new TapGestureRecognizer();
                actionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: commandSource));
                actionFrame.GestureRecognizers.Add(actionTap);

                StackLayout outerStack = new StackLayout();
                StackLayout actionStack = new StackLayout();
                actionStack.Style = FindStyle("CardViewStackLayoutStyle");
                actionStack.Orientation = StackOrientation.Horizontal;

                Label iconLabel = new Label();
                // The "." path with the icon string as Source makes the label show the icon string
                // itself.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                iconLabel.Style = FindStyle("IconLabel14");
                // Without a colour, the label keeps whatever colour the IconLabel14 style
                // supplies.
                if (iconColor.HasValue) {
                    iconLabel.TextColor = iconColor.Value;
                }
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                actionStack.Children.Add(iconLabel);

                Label textLabel = new Label();
                textLabel.Text = text;
                textLabel.Style = FindStyle("MediumGrayLabelStyle");
                textLabel.HorizontalOptions = LayoutOptions.Start;
                textLabel.HorizontalTextAlignment = TextAlignment.Start;
                textLabel.VerticalOptions = LayoutOptions.Center;
                actionStack.Children.Add(textLabel);

                outerStack.Children.Add(actionStack);
                actionFrame.Content = outerStack;
                return actionFrame;
            }

            /// <summary>
            /// A page-level style wins over an application-level one with the same key. Only the
            /// page dictionary is probed with TryGetValue; the application dictionary is read
            /// through its indexer, and the result is cast to Style.
            /// </summary>
            private Style FindStyle(string key) {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
