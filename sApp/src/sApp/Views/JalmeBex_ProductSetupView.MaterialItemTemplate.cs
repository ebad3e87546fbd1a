/*
 * Builds, in code, the visual tree for one material entry in the page's ItemsListView2, so each
 * instance yields a fresh view whose bindings resolve against that entry's data. LoadDataTemplate
 * assembles a card (image beside three caption/value rows) plus a delete button shown only when
 * IsDisplayExtra is true, and CreateDetailRow and FindStyle are its helpers. The root field must
 * be set before LoadDataTemplate runs, because the command bindings read root.ItemsListView2 and
 * every style lookup starts in root.Resources. Image and delete taps go to view-model commands,
 * while card gestures go to a page event handler.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;

namespace sApp.Views
{
    public partial class JalmeBex_ProductSetupView : ContentPage
    {
        private sealed partial class MaterialItemTemplate
        {
            /// <summary>
            /// Owning page; used for style lookup, for the list view whose BindingContext supplies
            /// commands, and for the gesture handler.
            /// </summary>
            internal JalmeBex_ProductSetupView root;
            internal object LoadDataTemplate()
            {
                // Outermost element returned; its BindingContext is the bound entry, and both tap
                // commands send it as their parameter.
                var orderItem = new StackLayout { StyleId = "OrderItem2" };

                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                // Row 0 (star) holds the card and row 1 (auto) holds the optional delete area.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var materialFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
                Grid.SetRow(materialFrame, 0);
                materialFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

                var materialGrid = new Grid();
                materialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                materialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var detailsStack = new StackLayout { StyleId = "frmItem2", Style = FindStyle("CardViewStackLayoutStyle") };
                // OneWayToSource pushes the stack's HeightRequest into the entry's "abc" property;
                // nothing flows back into the view.
                detailsStack.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

                var image = new CachedImage
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
                // Both size requests follow the details stack's rendered Height, so the image
                // stays square and matches the text block; e.g. a 90-unit-tall stack gives a 90×90
                // image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: detailsStack));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: detailsStack));

                var pictureTap = new TapGestureRecognizer();
                // The path starts at the list view's BindingContext (the page's view model), not
                // the entry, because the command lives on the view model; the entry itself arrives
                // as CommandParameter.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadMaterialPictureCommand", source: root.ItemsListView2));
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                image.GestureRecognizers.Add(pictureTap);
                materialGrid.Children.Add(image);

                var gesturesView = new GesturesContentView();
                Grid.SetColumn(gesturesView, 1);
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Every gesture listed below on the details area, whether long press, double tap
                // or single tap, is routed to this one page handler, which must tell them apart
                // from the event data.
                gesturesView.GestureRecognized += root.ProdutMaterialOnTag_GestureRecognized;

                var longPress = new GestureInterest();
                longPress.SetValue(GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
                var doubleTap = new GestureInterest();
                doubleTap.SetValue(GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);
                var singleTap = new GestureInterest();
                singleTap.SetValue(GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
                // The collection is built and attached after the handler is subscribed; the
                // handler only reacts to gesture types present in this collection.
                var interests = new GestureCollection();
                interests.Add(longPress);
                interests.Add(doubleTap);
                interests.Add(singleTap);
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                // Hidden, but keeps the entry's Id bound inside the details stack alongside the
                // visible rows.
                var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                detailsStack.Children.Add(idLabel);

                detailsStack.Children.Add(CreateDetailRow("Nguyên liệu", "ProductMaterialName"));
                detailsStack.Children.Add(CreateDetailRow("Loại nguyên liệu", "MaterialKindName"));
                detailsStack.Children.Add(CreateDetailRow("Ghi chú", "Note"));

                gesturesView.Content = detailsStack;
                materialGrid.Children.Add(gesturesView);
                materialFrame.Content = materialGrid;
                itemGrid.Children.Add(materialFrame);

                // Whole delete area is shown or hidden per entry through IsDisplayExtra.
                var extraGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

                var deleteFrame = new Frame
                {
                    Style = FindStyle("FrameCardViewStyleNoColor"),
                    Margin = new Thickness(3)
                };
                // Placed in row 1 of extraGrid; row 0 has no child, so as an Auto row it takes no
                // height.
                Grid.SetRow(deleteFrame, 1);

                var deleteTap = new TapGestureRecognizer();
                // Same pattern as the picture tap: the command comes from the list view's view
                // model and the parameter is this entry.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteProductMaterialOnTagCommand", source: root.ItemsListView2));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                deleteFrame.GestureRecognizers.Add(deleteTap);

                var deleteOuterStack = new StackLayout();
                var deleteStack = new StackLayout
                {
                    Style = FindStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var deleteIcon = new Label
                {
                    Style = FindStyle("IconLabel14"),
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Path "." binds to the source object itself, so the label text is the
                // IconFont.Delete value.
                deleteIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Delete));
                deleteStack.Children.Add(deleteIcon);

                var deleteLabel = new Label
                {
                    Text = "Xóa",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                deleteStack.Children.Add(deleteLabel);

                deleteOuterStack.Children.Add(deleteStack);
                deleteFrame.Content = deleteOuterStack;
                extraGrid.Children.Add(deleteFrame);
                itemGrid.Children.Add(extraGrid);
                orderItem.Children.Add(itemGrid);
                return orderItem;
            }

            /// <summary>
            /// Builds one two-column row: a fixed caption on the left (auto width) and, in the star
            /// column, a right-aligned value bound to valuePath on the entry.
            /// </summary>
            private Grid CreateDetailRow(string caption, string valuePath)
            {
                var row = new Grid { Margin = new Thickness(3) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(captionLabel, 0);
                row.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    Style = FindStyle("MediumBlackLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueLabel, 1);
                // A valuePath missing on the entry leaves this label empty rather than raising an
                // error.
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Resolves a style by key, checking the page's own resources before the application's,
            /// so a page-level style overrides an application style with the same key. If neither
            /// defines the key, it throws KeyNotFoundException and the template fails to build. A
            /// value that is not a Style makes the cast throw.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return (Style)value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return (Style)value;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
