/*
 * Builds, in code, the visual tree for one material entry in a list. The entry is a card with a
 * picture, a hidden id and three captioned detail rows, plus a strip with edit and delete actions
 * that can be shown or hidden. LoadDataTemplate creates a fresh StackLayout root with its own name
 * scope. It then resolves the view named "ItemsListView2" through the name scopes of the objects
 * in parentValues, so every tap command binds to that view's binding context while its parameter
 * is the entry's own binding context. The static helpers apply dynamic styles, gesture interests,
 * detail rows and action frames, and parentValues must be filled before LoadDataTemplate runs.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_TagCheckView : ContentPage
    {
        private sealed partial class MaterialItemTemplate
        {
            /// <summary>
            /// Objects searched in order by FindReference; only BindableObject entries that carry a
            /// name scope are consulted, and the first match wins.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var orderItem = new StackLayout();
                // Each created entry gets its own scope, so the names "OrderItem2" and "frmItem2"
                // can be registered again for every entry without clashing.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(orderItem, nameScope);
                nameScope.RegisterName("OrderItem2", orderItem);
                // StyleId is set to the registered name only when nothing has set it yet.
                if (orderItem.StyleId == null)
                    orderItem.StyleId = "OrderItem2";

                var cardContent = new StackLayout();
                nameScope.RegisterName("frmItem2", cardContent);
                if (cardContent.StyleId == null)
                    cardContent.StyleId = "frmItem2";

                // Resolved once and shared by the picture tap and both action frames; throws
                // InvalidOperationException when no parent scope holds this name.
                var itemsListView = FindReference("ItemsListView2");

                // Row 0 (star) holds the card and row 1 (auto) holds the action strip, so the
                // strip takes only the height its content needs.
                var layoutGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var itemFrame = new Frame();
                Grid.SetRow(itemFrame, 0);
                ApplyStyle(itemFrame, "FrameCardViewStyleNoColor");
                // The card colour comes from the entry's ChosenColor; a local binding takes
                // precedence over the background set by the style.
                itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var itemGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var materialImage = new CachedImage
                {
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png"),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(materialImage, 0);
                materialImage.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Height and width both follow the card content's height, so the picture stays
                // square; a card 90 units tall gives a 90 by 90 image.
                materialImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: cardContent));
                materialImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: cardContent));

                var pictureTap = new TapGestureRecognizer();
                // The command is looked up on the list view's BindingContext, while the parameter
                // is this entry's BindingContext, so one shared command receives the specific
                // entry that was tapped.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadMaterialPictureCommand", source: itemsListView));
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                materialImage.GestureRecognizers.Add(pictureTap);
                itemGrid.Children.Add(materialImage);

                var gesturesView = new GesturesContentView();
                Grid.SetColumn(gesturesView, 1);
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                var interests = new GestureCollection();
                // Long press, double tap and single tap interests are registered here; no handlers
                // for them are attached in this template.
                interests.Add(CreateGestureInterest(GestureType.LongPress));
                interests.Add(CreateGestureInterest(GestureType.DoubleTap));
                interests.Add(CreateGestureInterest(GestureType.SingleTap));
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                ApplyStyle(cardContent, "CardViewStackLayoutStyle");
                // OneWayToSource pushes the card's HeightRequest into the property "abc" on the
                // entry's binding context; nothing flows back into the layout.
                cardContent.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                ApplyStyle(idLabel, "MediumLabelStyle");
                // Id is bound so it is present in the tree but never shown.
                idLabel.IsVisible = false;
                cardContent.Children.Add(idLabel);

                // Each detail row pairs a fixed caption with a label bound to the given property
                // path of the entry.
                cardContent.Children.Add(CreateDetailRow("Nguyên liệu", "ProductMaterialName"));
                cardContent.Children.Add(CreateDetailRow("Số series", "SerialNumber"));
                cardContent.Children.Add(CreateDetailRow("Ghi chú", "Note"));

                gesturesView.Content = cardContent;
                itemGrid.Children.Add(gesturesView);
                itemFrame.Content = itemGrid;
                layoutGrid.Children.Add(itemFrame);

                var extraGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(extraGrid, 1);
                // The whole action strip is shown only while the entry's IsDisplayExtra is true.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                // Edit goes in row 0 with the style's icon colour; delete goes in row 1 with its
                // icon forced to red.
                extraGrid.Children.Add(CreateActionFrame(0, itemsListView, orderItem, "BindingContext.EditProductMaterialOnTagCommand", IconFont.Pen, "Cập nhật"));
                extraGrid.Children.Add(CreateActionFrame(1, itemsListView, orderItem, "BindingContext.DeleteProductMaterialOnTagCommand", IconFont.Delete, "Xóa", Color.Red));

                layoutGrid.Children.Add(extraGrid);
                orderItem.Children.Add(layoutGrid);
                return orderItem;
            }

            /// <summary>
            /// Walks parentValues in order and returns the first non-null FindByName result;
            /// entries that are not bindable or have no name scope are skipped, and a null
            /// parentValues array fails inside the foreach.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new System.InvalidOperationException($"Can not find the object referenced by `{name}`");
            }

            private static void ApplyStyle(Element element, string key)
            {
                // A dynamic resource is looked up by key in the resource hierarchy and is applied
                // again if that resource changes later.
                element.SetDynamicResource(VisualElement.StyleProperty, key);
            }

            private static GestureInterest CreateGestureInterest(GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// Builds a two-column row: an auto-width caption on the left and a star-width value
            /// pushed to the right, both aligned to the bottom so texts of different styles line
            /// up.
            /// </summary>
            private static Grid CreateDetailRow(string caption, string valuePath)
            {
                var row = new Grid
                {
                    Margin = new Thickness(3),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var captionLabel = new Label { Text = caption };
                Grid.SetColumn(captionLabel, 0);
                ApplyStyle(captionLabel, "MediumGrayLabelStyle");
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(captionLabel);

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                ApplyStyle(valueLabel, "MediumBlackLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Builds a tappable card placed in the given grid row; the tap uses the same pattern
            /// as the picture, a command path on the list view's binding context with the entry's
            /// binding context as parameter.
            /// </summary>
            private static Frame CreateActionFrame(int row, object itemsListView, StackLayout orderItem, string commandPath, string icon, string caption, Color? iconColor = null)
            {
                var frame = new Frame();
                Grid.SetRow(frame, row);
                ApplyStyle(frame, "FrameCardViewStyleNoColor");
                frame.Margin = new Thickness(3);

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: itemsListView));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                frame.GestureRecognizers.Add(tap);

                var actionLayout = new StackLayout();
                ApplyStyle(actionLayout, "CardViewStackLayoutStyle");
                actionLayout.Orientation = StackOrientation.Horizontal;

                var iconLabel = new Label();
                // A binding with path "." and the icon string as source yields that string itself
                // as the label text.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                ApplyStyle(iconLabel, "IconLabel14");
                // When no colour is passed, the icon keeps whatever colour the IconLabel14 style
                // gives it.
                if (iconColor.HasValue)
                    iconLabel.TextColor = iconColor.Value;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                actionLayout.Children.Add(iconLabel);

                var captionLabel = new Label { Text = caption };
                ApplyStyle(captionLabel, "MediumGrayLabelStyle");
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.Center;
                actionLayout.Children.Add(captionLabel);

                var frameContent = new StackLayout();
                frameContent.Children.Add(actionLayout);
                frame.Content = frameContent;
                return frame;
            }
        }
    }
}
