/*
 * Builds in code the view for one product-part card: a tappable picture beside a gesture-aware
 * block of caption and value rows, with edit and delete action frames underneath. All displayed
 * data binds to paths on whatever binding context the returned view receives. The tap commands are
 * read from ItemsListView's binding context, and each receives the card's own item as its
 * parameter through the outer StackLayout. Helper methods build the detail rows and action frames,
 * and GetResourceStyle resolves each named style, first from the page's resources and then from
 * the application's.
 */
using Xamarin.Forms;

using sApp.Models;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfPicker.XForms;
using sApp.CustomRenderer;
using Xamarin.Essentials;
using ZXing;
using Syncfusion.SfDataGrid.XForms;
using FFImageLoading.Forms;
using sApp.Favorite;

namespace sApp.Views
{
    public partial class JalmeBex_ProductSetupView : ContentPage
    {
        /// <summary>
        /// Returns the outer StackLayout, orderItem, which is also the source for every command
        /// parameter, so a tap always passes the item bound to this particular card.
        /// </summary>
        private View CreateProductPartItemView()
        {
            var orderItem = new StackLayout();
            var frmItem = new StackLayout { Style = GetResourceStyle("CardViewStackLayoutStyle") };

            // Row 0 holds the coloured card and takes the remaining height; row 1 holds the
            // optional action frames and sizes to its content.
            var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var partFrame = new Frame { Style = GetResourceStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(partFrame, 0);
            // The card background follows the item's ChosenColor, so each item can be coloured
            // differently without changing the template.
            partFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var partGrid = new Grid();
            partGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            partGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var partImage = new CachedImage
            {
                LoadingPlaceholder = ImageSource.FromFile("nopicture.png"),
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(partImage, 0);
            partImage.SetBinding(CachedImage.SourceProperty, "ImageURI");
            // Both height and width track frmItem's rendered Height, so the picture stays square
            // and matches the text block; for example, if the rows lay out at 90 units, the
            // picture is 90 by 90.
            partImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            partImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

            var pictureTap = new TapGestureRecognizer();
            // The command path is resolved against ItemsListView rather than against the item,
            // because the command lives on the list's binding context, while the parameter is the
            // tapped item.
            pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadPartPictureCommand", source: ItemsListView));
            pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            partImage.GestureRecognizers.Add(pictureTap);
            partGrid.Children.Add(partImage);

            var gestureView = new XLabs.Forms.Controls.GesturesContentView { ExcludeChildren = false };
            Grid.SetColumn(gestureView, 1);
            // The handler receives single taps, long presses and double taps alike, because all
            // three are registered in the interests set below.
            gestureView.GestureRecognized += ProductPartOnTag_GestureRecognized;
            var interests = new XLabs.Forms.Behaviors.GestureCollection
            {
                new XLabs.Forms.Behaviors.GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.SingleTap },
                new XLabs.Forms.Behaviors.GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.LongPress },
                new XLabs.Forms.Behaviors.GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.DoubleTap }
            };
            gestureView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

            frmItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

            // The label is hidden, so the item's Id is bound within the card without being
            // displayed.
            var idLabel = new Label
            {
                Style = GetResourceStyle("MediumLabelStyle"),
                IsVisible = false
            };
            idLabel.SetBinding(Label.TextProperty, "Id");
            frmItem.Children.Add(idLabel);

            // The captions are fixed text, and only the values bind to properties of the item.
            frmItem.Children.Add(CreatePartDetailRow("Linh kiện", "ProductPartName"));
            frmItem.Children.Add(CreatePartDetailRow("Số series", "SerialNumber"));
            frmItem.Children.Add(CreatePartDetailRow("Hạn bảo hành", "WarrantyEndDateEx"));

            gestureView.Content = frmItem;
            partGrid.Children.Add(gestureView);
            partFrame.Content = partGrid;
            itemGrid.Children.Add(partFrame);

            var extraGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(extraGrid, 1);
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The edit and delete frames are shown only while the item's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // Passing null leaves the icon in the style's colour, whereas delete overrides it with
            // red.
            var editFrame = CreatePartActionFrame(orderItem, "BindingContext.EditProductPartOnTagCommand", IconFont.Pen, "Cập nhật", null);
            Grid.SetRow(editFrame, 0);
            extraGrid.Children.Add(editFrame);

            var deleteFrame = CreatePartActionFrame(orderItem, "BindingContext.DeleteProductPartOnTagCommand", IconFont.Delete, "Xóa", Color.Red);
            Grid.SetRow(deleteFrame, 1);
            extraGrid.Children.Add(deleteFrame);

            itemGrid.Children.Add(extraGrid);
            orderItem.Children.Add(itemGrid);
            return orderItem;
        }

        /// <summary>
        /// Creates one caption and value pair: the caption takes its natural width in an Auto
        /// column, and the value fills the rest in a Star column, aligned right. valuePath is read
        /// relative to the item's binding context.
        /// </summary>
        private Grid CreatePartDetailRow(string caption, string valuePath)
        {
            var row = new Grid { Margin = new Thickness(3) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label
            {
                Text = caption,
                Style = GetResourceStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            row.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Style = GetResourceStyle("MediumBlackLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            row.Children.Add(valueLabel);

            return row;
        }

        /// <summary>
        /// Creates a tappable frame with an icon and a caption. commandPath is resolved on
        /// ItemsListView, and the parameter is the BindingContext of orderItem, matching how the
        /// picture tap is wired.
        /// </summary>
        private Frame CreatePartActionFrame(StackLayout orderItem, string commandPath, string icon, string caption, Color? iconColor)
        {
            var frame = new Frame
            {
                Style = GetResourceStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3)
            };

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            frame.GestureRecognizers.Add(tap);

            var content = new StackLayout
            {
                Style = GetResourceStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label
            {
                Style = GetResourceStyle("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The path "." with the icon string as source makes the binding yield that string
            // itself, so the text is fixed to the icon glyph.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            // A null iconColor keeps whatever text colour the IconLabel14 style sets.
            if (iconColor.HasValue)
            {
                iconLabel.TextColor = iconColor.Value;
            }
            content.Children.Add(iconLabel);

            content.Children.Add(new Label
            {
                Text = caption,
                Style = GetResourceStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            });

            var wrapper = new StackLayout();
            wrapper.Children.Add(content);
            frame.Content = wrapper;
            return frame;
        }

        /// <summary>
        /// Looks in the page's own Resources first, so a page-level style of the same key takes
        /// precedence. Otherwise it falls back to Application.Current.Resources. There, an absent
        /// key makes the indexer throw, and a value that is not a Style makes the cast throw.
        /// </summary>
        private Style GetResourceStyle(string key)
        {
            object style;
            if (Resources != null && Resources.TryGetValue(key, out style))
            {
                return (Style)style;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
