/*
 * Builds in code the view for one row of a list: a card with the part's image, name and serial
 * number, and an edit/delete panel below it that the row's data can show or hide. LoadDataTemplate
 * builds the whole tree again on each call. Before it runs, root must be set, because the page's
 * ItemsListView lookup, every style lookup and the gesture handler all go through it. Each tap is
 * bound to a command on ItemsListView's BindingContext, and the row's own BindingContext is passed
 * as the parameter. FindStyle resolves every style key, checking the page's resources before the
 * application's.
 */
namespace sApp.Views {
    using Xamarin.Forms;

    public partial class JalmeBex_TagAsignView : global::Xamarin.Forms.ContentPage {
        private sealed partial class PartItemTemplate {
            /// <summary>
            /// The page that owns the list; it must be assigned before LoadDataTemplate runs, since
            /// the element lookup, FindStyle and the GestureRecognized subscription all dereference
            /// it.
            /// </summary>
            internal JalmeBex_TagAsignView root;
            /// <summary>
            /// Returns the outer StackLayout typed as object; every call creates new controls, a
            /// new name scope and new bindings, so rows share nothing but the page-level handler
            /// and command sources.
            /// </summary>
            internal object LoadDataTemplate() {
                // Used only as the Source of the three command bindings, so commands resolve
                // against the list's BindingContext rather than against the row item, which has no
                // such commands.
                object itemsListView = root.FindByName<object>("ItemsListView");

                StackLayout orderItem = new StackLayout();
                // A separate name scope per row keeps "OrderItem" and "frmItem" local to this row,
                // so many rows can register the same names without clashing.
                Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(orderItem, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("OrderItem", orderItem);
                // StyleId is given the registered name only when it is still null, so a value set
                // earlier is kept.
                if (orderItem.StyleId == null) {
                    orderItem.StyleId = "OrderItem";
                }

                // Created before the image because the image binds its size to this layout's
                // Height; it is filled and styled further down.
                StackLayout frmItem = new StackLayout();
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("frmItem", frmItem);
                if (frmItem.StyleId == null) {
                    frmItem.StyleId = "frmItem";
                }

                // Row 0 takes the remaining height for the card; row 1 is Auto and holds the
                // action panel, so it takes no space while that panel is hidden.
                Grid mainGrid = new Grid();
                mainGrid.HorizontalOptions = LayoutOptions.EndAndExpand;
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Part card
                Frame cardFrame = new Frame();
                Grid.SetRow(cardFrame, 0);
                cardFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                // The card colour follows the item's ChosenColor, so any colour change on the item
                // repaints its card.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

                Grid cardGrid = new Grid();
                // Column 0 is Auto so it shrinks to the image size; column 1 takes the rest for
                // the text block.
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                FFImageLoading.Forms.CachedImage partImage = new FFImageLoading.Forms.CachedImage();
                Grid.SetColumn(partImage, 0);
                // Shown while the ImageURI source is loading; DownsampleToViewSize and AspectFill
                // then scale the loaded picture to fill the requested box.
                partImage.LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png");
                partImage.DownsampleToViewSize = true;
                partImage.Aspect = Aspect.AspectFill;
                partImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageURI"));
                // Width and height both track the text block's Height, so the image is a square
                // beside it; a text block laid out 90 units tall gives a 90 by 90 image.
                partImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                partImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

                TapGestureRecognizer pictureTap = new TapGestureRecognizer();
                // Tapping the picture runs the list view model's TakeAndUploadPartPictureCommand,
                // and the parameter is this row's data item, so the command knows which part the
                // picture is for.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadPartPictureCommand", source: itemsListView));
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                partImage.GestureRecognizers.Add(pictureTap);
                cardGrid.Children.Add(partImage);

                XLabs.Forms.Controls.GesturesContentView gesturesView = new XLabs.Forms.Controls.GesturesContentView();
                Grid.SetColumn(gesturesView, 1);
                gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
                // Every row built adds its own subscription to the page handler, which receives
                // gestures from the text area only, not from the image column.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;

                // The interest collection names the three gesture types, long press, double tap
                // and single tap, that this view is set up to report.
                XLabs.Forms.Behaviors.GestureCollection interests = new XLabs.Forms.Behaviors.GestureCollection();
                XLabs.Forms.Behaviors.GestureInterest longPress = new XLabs.Forms.Behaviors.GestureInterest();
                longPress.GestureType = XLabs.Forms.Controls.GestureType.LongPress;
                interests.Add(longPress);
                XLabs.Forms.Behaviors.GestureInterest doubleTap = new XLabs.Forms.Behaviors.GestureInterest();
                doubleTap.GestureType = XLabs.Forms.Controls.GestureType.DoubleTap;
                interests.Add(doubleTap);
                XLabs.Forms.Behaviors.GestureInterest singleTap = new XLabs.Forms.Behaviors.GestureInterest();
                singleTap.GestureType = XLabs.Forms.Controls.GestureType.SingleTap;
                interests.Add(singleTap);
                gesturesView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

                frmItem.Style = FindStyle("CardViewStackLayoutStyle");

                Label idLabel = new Label();
                // Keeps the item's Id in the row's tree while IsVisible false hides it from view.
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                idLabel.Style = FindStyle("MediumLabelStyle");
                idLabel.IsVisible = false;
                frmItem.Children.Add(idLabel);

                Grid partGrid = new Grid();
                partGrid.Margin = new Thickness(3);
                // Caption in an Auto column and value in a star column, right aligned, so the
                // value takes whatever width the caption leaves.
                partGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                partGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Label partCaption = new Label();
                Grid.SetColumn(partCaption, 0);
                // Fixed caption text; only the value label beside it is bound to the item.
                partCaption.Text = "Linh kiện";
                partCaption.Style = FindStyle("MediumGrayLabelStyle");
                partCaption.HorizontalOptions = LayoutOptions.Start;
                partCaption.HorizontalTextAlignment = TextAlignment.Start;
                partCaption.VerticalOptions = LayoutOptions.End;
                partGrid.Children.Add(partCaption);

                Label partName = new Label();
                Grid.SetColumn(partName, 1);
                // Bound to ProductPartName on the row item; an empty or null name leaves the
                // right-hand column blank.
                partName.SetBinding(Label.TextProperty, new Binding("ProductPartName"));
                partName.Style = FindStyle("MediumBlackLabelStyle");
                partName.HorizontalOptions = LayoutOptions.EndAndExpand;
                partName.HorizontalTextAlignment = TextAlignment.End;
                partName.VerticalOptions = LayoutOptions.End;
                partGrid.Children.Add(partName);
                frmItem.Children.Add(partGrid);

                // Same two-column layout as the part row, reused for the serial number.
                Grid serialGrid = new Grid();
                serialGrid.Margin = new Thickness(3);
                serialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                serialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Label serialCaption = new Label();
                Grid.SetColumn(serialCaption, 0);
                serialCaption.Text = "Số series";
                serialCaption.Style = FindStyle("MediumGrayLabelStyle");
                serialCaption.HorizontalOptions = LayoutOptions.Start;
                serialCaption.HorizontalTextAlignment = TextAlignment.Start;
                serialCaption.VerticalOptions = LayoutOptions.End;
                serialGrid.Children.Add(serialCaption);

                Label serialNumber = new Label();
                Grid.SetColumn(serialNumber, 1);
                serialNumber.SetBinding(Label.TextProperty, new Binding("SerialNumber"));
                serialNumber.Style = FindStyle("MediumBlackLabelStyle");
                serialNumber.HorizontalOptions = LayoutOptions.EndAndExpand;
                serialNumber.HorizontalTextAlignment = TextAlignment.End;
                serialNumber.VerticalOptions = LayoutOptions.End;
                serialGrid.Children.Add(serialNumber);
                frmItem.Children.Add(serialGrid);

                // Assembly order: the text block goes inside the gesture view, which sits in
                // column 1 beside the image, inside the card frame, in row 0 of the main grid.
                gesturesView.Content = frmItem;
                cardGrid.Children.Add(gesturesView);
                cardFrame.Content = cardGrid;
                mainGrid.Children.Add(cardFrame);

                // Extra actions
                Grid extraGrid = new Grid();
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.BackgroundColor = Color.Transparent;
                // The item's IsDisplayExtra flag alone decides whether the edit and delete panel
                // is shown.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

                Frame editFrame = new Frame();
                Grid.SetRow(editFrame, 0);
                editFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                editFrame.Margin = new Thickness(3);
                TapGestureRecognizer editTap = new TapGestureRecognizer();
                // Same command pattern as the picture tap, here targeting
                // EditProductPartOnTagCommand with this row's item as the parameter.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditProductPartOnTagCommand", source: itemsListView));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                editFrame.GestureRecognizers.Add(editTap);

                StackLayout editOuter = new StackLayout();
                StackLayout editStack = new StackLayout();
                editStack.Style = FindStyle("CardViewStackLayoutStyle");
                editStack.Orientation = StackOrientation.Horizontal;

                Label editIcon = new Label();
                // A binding with a Source and no path yields the source value itself, so the label
                // text is the IconFont.Pen glyph.
                editIcon.SetBinding(Label.TextProperty, new Binding { Source = sApp.Favorite.IconFont.Pen });
                editIcon.Style = FindStyle("IconLabel14");
                editIcon.HorizontalOptions = LayoutOptions.Center;
                editIcon.VerticalOptions = LayoutOptions.Center;
                editStack.Children.Add(editIcon);

                Label editText = new Label();
                editText.Text = "Cập nhật";
                editText.Style = FindStyle("MediumGrayLabelStyle");
                editText.HorizontalOptions = LayoutOptions.Start;
                editText.HorizontalTextAlignment = TextAlignment.Start;
                editText.VerticalOptions = LayoutOptions.Center;
                editStack.Children.Add(editText);

                editOuter.Children.Add(editStack);
                editFrame.Content = editOuter;
                extraGrid.Children.Add(editFrame);

                Frame deleteFrame = new Frame();
                Grid.SetRow(deleteFrame, 1);
                deleteFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                deleteFrame.Margin = new Thickness(3);
                TapGestureRecognizer deleteTap = new TapGestureRecognizer();
                // Delete action, wired like edit: the list's DeleteProductPartOnTagCommand
                // receives this row's item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteProductPartOnTagCommand", source: itemsListView));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                deleteFrame.GestureRecognizers.Add(deleteTap);

                StackLayout deleteOuter = new StackLayout();
                StackLayout deleteStack = new StackLayout();
                deleteStack.Style = FindStyle("CardViewStackLayoutStyle");
                deleteStack.Orientation = StackOrientation.Horizontal;

                Label deleteIcon = new Label();
                deleteIcon.SetBinding(Label.TextProperty, new Binding { Source = sApp.Favorite.IconFont.Delete });
                deleteIcon.Style = FindStyle("IconLabel14");
                // Set locally on the label, so the red colour takes precedence over any text
                // colour from the IconLabel14 style.
                deleteIcon.TextColor = Color.Red;
                deleteIcon.HorizontalOptions = LayoutOptions.Center;
                deleteIcon.VerticalOptions = LayoutOptions.Center;
                deleteStack.Children.Add(deleteIcon);

                Label deleteText = new Label();
                deleteText.Text = "Xóa";
                deleteText.Style = FindStyle("MediumGrayLabelStyle");
                deleteText.HorizontalOptions = LayoutOptions.Start;
                deleteText.HorizontalTextAlignment = TextAlignment.Start;
                deleteText.VerticalOptions = LayoutOptions.Center;
                deleteStack.Children.Add(deleteText);

                deleteOuter.Children.Add(deleteStack);
                deleteFrame.Content = deleteOuter;
                extraGrid.Children.Add(deleteFrame);

                mainGrid.Children.Add(extraGrid);
                // The main grid is the row's only child; orderItem, which carries the name scope,
                // is what the list receives.
                orderItem.Children.Add(mainGrid);
                return orderItem;
            }

            /// <summary>
            /// Resolves a style key by checking the page's resources first and then the
            /// application's, so a page key hides an application key of the same name; the stored
            /// value must be a Style or the cast throws.
            /// </summary>
            private Style FindStyle(string key) {
                object value;
                // The null check avoids calling TryGetValue on a page that has no resource
                // dictionary; a key missing there falls through to the application lookup.
                if (root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
