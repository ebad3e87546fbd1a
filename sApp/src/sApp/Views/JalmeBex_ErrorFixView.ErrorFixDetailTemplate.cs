/*
 * Builds, in code, the visual tree for one row of the error fix detail list. Each row is a card
 * with a tappable square picture and a gesture-aware panel that shows the step name, a completion
 * switch and a note, with extra action cards below it. Data bindings resolve against the row's
 * BindingContext, which is the item. Commands are read from the list view's BindingContext, so
 * taps reach the page-level view model and pass the row item as the parameter. Styles come from
 * FindErrorFixDetailStyle, and the caption and action helpers keep the repeated layout in one
 * place.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_ErrorFixView : ContentPage
    {
        /// <summary>
        /// Builds one item of the error fix detail list.
        /// </summary>
        private object LoadErrorFixDetailTemplate()
        {
            // orderItem is the root returned to the list, and its BindingContext is the row item,
            // which is why every command parameter binds to orderItem's BindingContext.
            var orderItem = new StackLayout { StyleId = "OrderItem" };
            var frmItem = new StackLayout { StyleId = "frmItem" };

            // Row 0 takes the remaining height and holds the card; row 1 sizes to its content and
            // holds the extra actions, so it shrinks when those are hidden.
            var content = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            #region Detail card
            var detailFrame = new Frame { Style = FindErrorFixDetailStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(detailFrame, 0);
            // The card background follows the item's ChosenColor, so the item can recolor its own
            // row.
            detailFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var detailGrid = new Grid();
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var picture = new CachedImage
            {
                LoadingPlaceholder = "nopicture.png",
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(picture, 0);
            picture.SetBinding(CachedImage.SourceProperty, "ImageURI");
            // Width and height both bind to frmItem's rendered Height, which keeps the picture
            // square and as tall as the text panel; for example, a panel 120 high gives a 120 by
            // 120 picture.
            picture.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            picture.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
            var pictureTap = new TapGestureRecognizer();
            // The command is read from the list view's context rather than from the row, so the
            // tap reaches the page view model and receives the row item as its parameter.
            pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadFixErrorDetailPictureCommand", source: ErrorFixDetailListView));
            pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            picture.GestureRecognizers.Add(pictureTap);
            detailGrid.Children.Add(picture);

            var gestures = new GesturesContentView();
            Grid.SetColumn(gestures, 1);
            gestures.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            gestures.GestureRecognized += ErroFixDetail_GestureRecognized;
            // Only single tap, long press and double tap are registered, and each one recognized
            // on the panel is raised to ErroFixDetail_GestureRecognized.
            var interests = new GestureCollection();
            interests.Add(new GestureInterest { GestureType = GestureType.SingleTap });
            interests.Add(new GestureInterest { GestureType = GestureType.LongPress });
            interests.Add(new GestureInterest { GestureType = GestureType.DoubleTap });
            gestures.SetValue(Gestures.InterestsProperty, interests);

            frmItem.Style = FindErrorFixDetailStyle("CardViewStackLayoutStyle");
            // OneWayToSource pushes the panel's height request into the item's "abc" property;
            // values never flow from the item back into the layout.
            frmItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

            // This hidden label carries the item Id inside the visual tree without displaying it.
            var idLabel = new Label { Style = FindErrorFixDetailStyle("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");
            frmItem.Children.Add(idLabel);

            var stepGrid = new Grid { Margin = new Thickness(3) };
            stepGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stepGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            stepGrid.Children.Add(CreateErrorFixDetailCaption("Bước xử lý"));
            var nameLabel = new Label
            {
                Style = FindErrorFixDetailStyle("MediumBlackLabelStyle"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            stepGrid.Children.Add(nameLabel);
            frmItem.Children.Add(stepGrid);

            var completedGrid = new Grid { Margin = new Thickness(3) };
            // The caption column takes the remaining width, so the auto-sized switch sits at the
            // right edge.
            completedGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            completedGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            completedGrid.Children.Add(CreateErrorFixDetailCaption("Đã hoàn thành"));
            var completedSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(completedSwitch, 1);
            // Switch.IsToggled binds two-way by default, so toggling the switch writes IsCompleted
            // back to the item.
            completedSwitch.SetBinding(Switch.IsToggledProperty, "IsCompleted");
            completedGrid.Children.Add(completedSwitch);
            frmItem.Children.Add(completedGrid);

            var noteGrid = new Grid { Margin = new Thickness(3) };
            noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            noteGrid.Children.Add(CreateErrorFixDetailCaption("Mô tả thêm"));
            var noteLabel = new Label
            {
                Style = FindErrorFixDetailStyle("MediumBlackLabelStyle"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(noteLabel, 1);
            noteLabel.SetBinding(Label.TextProperty, "Note");
            noteGrid.Children.Add(noteLabel);
            frmItem.Children.Add(noteGrid);

            // The gesture view wraps only the text panel, so gesture handling covers the panel and
            // not the picture, which has its own tap.
            gestures.Content = frmItem;
            detailGrid.Children.Add(gestures);
            detailFrame.Content = detailGrid;
            content.Children.Add(detailFrame);
            #endregion

            #region Extra actions
            var extraGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(extraGrid, 1);
            // There are three auto rows, but the actions fill only rows 0 and 2; row 1 has no
            // child and takes no height.
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The whole action area is shown only while the item's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            extraGrid.Children.Add(CreateErrorFixDetailAction(0, IconFont.FileReplace, null, "Thay thế linh kiện", "BindingContext.ReplacteProductPartOnFixDetailCommand", orderItem));
            extraGrid.Children.Add(CreateErrorFixDetailAction(2, IconFont.Delete, Color.Red, "Xóa", "BindingContext.DeleteErrorFixDetailCommand", orderItem));
            content.Children.Add(extraGrid);
            #endregion

            orderItem.Children.Add(content);
            return orderItem;
        }

        /// <summary>
        /// Creates a gray caption fixed to column 0; callers place the matching value in column 1
        /// of the same grid.
        /// </summary>
        private Label CreateErrorFixDetailCaption(string text)
        {
            var caption = new Label
            {
                Text = text,
                Style = FindErrorFixDetailStyle("MediumGrayLabelStyle"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(caption, 0);
            return caption;
        }

        /// <summary>
        /// Builds one tappable action card in the given row of the extra grid. commandPath is
        /// resolved against ErrorFixDetailListView, and the tap passes the row item from
        /// orderItem's BindingContext as the parameter.
        /// </summary>
        private Frame CreateErrorFixDetailAction(int row, string icon, Color? iconColor, string text, string commandPath, StackLayout orderItem)
        {
            var frame = new Frame
            {
                Style = FindErrorFixDetailStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3)
            };
            Grid.SetRow(frame, row);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ErrorFixDetailListView));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            frame.GestureRecognizers.Add(tap);

            var actionLayout = new StackLayout
            {
                Style = FindErrorFixDetailStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };
            var iconLabel = new Label
            {
                Style = FindErrorFixDetailStyle("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding to "." with the icon string as the source gives the label the glyph string
            // itself as its text.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            // Without a color, the label keeps the color from IconLabel14; the delete action
            // passes red.
            if (iconColor.HasValue)
            {
                iconLabel.TextColor = iconColor.Value;
            }
            actionLayout.Children.Add(iconLabel);
            actionLayout.Children.Add(new Label
            {
                Text = text,
                Style = FindErrorFixDetailStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            });

            var wrapper = new StackLayout();
            wrapper.Children.Add(actionLayout);
            frame.Content = wrapper;
            return frame;
        }

        /// <summary>
        /// Checks the page resources first, so a page key overrides an application key of the same
        /// name. If the key is found only in application resources it is read there; if it is
        /// missing there too, the indexer throws. A value that is not a Style fails the cast.
        /// </summary>
        private Style FindErrorFixDetailStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
