/*
 * Builds in code the row layout for one product in a list: a card with a bound image and detail
 * labels, a hidden pair of edit and delete action frames, and a thin divider below.
 * LoadDataTemplate assembles the row, calling CreateDetailRow for each text line and
 * CreateActionFrame for each action, while every style and color is looked up through GetResource.
 * Plain property paths bind to whatever item becomes the row's binding context, whereas the action
 * taps take their commands from ItemsListView's binding context and pass the row's own item as the
 * parameter.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockMoveView : ContentPage
    {
        /// <summary>
        /// Returns the root StackLayout typed as object; it holds the card-and-actions grid
        /// followed by a one-unit divider.
        /// </summary>
        private object LoadDataTemplate()
        {
            var orderItem = new StackLayout();

            // Row 0 (star) carries the product card and row 1 (auto) the action frames, so the
            // actions take only the height they need.
            var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Product card
            var infoFrame = new Frame { Style = (Style)GetResource("FrameCardViewStyleNoColorNoMargin") };
            Grid.SetRow(infoFrame, 0);
            infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var contentGrid = new Grid();
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var frmItem = new StackLayout();

            var image = new CachedImage
            {
                LoadingPlaceholder = "nopicture.png",
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            image.SetBinding(CachedImage.SourceProperty, "ImageURI");
            // Width and height both follow frmItem's Height, keeping the image square and as tall
            // as the text column; a 90-unit-tall text stack gives a 90 by 90 image. frmItem is
            // created before the image so it can serve as the binding source.
            image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
            contentGrid.Children.Add(image);

            // The text stack goes to the star column, while the image stays in the default column
            // 0, which is auto-sized.
            Grid.SetColumn(frmItem, 1);
            frmItem.Style = (Style)GetResource("CardViewStackLayoutStyle");

            // Kept in the layout but hidden, so the Id is bound without being shown.
            var idLabel = new Label { Style = (Style)GetResource("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");
            frmItem.Children.Add(idLabel);

            frmItem.Children.Add(CreateDetailRow("Tag", "MediumBlackLabelStyle"));
            frmItem.Children.Add(CreateDetailRow("ProductName", "MediumGrayLabelStyle"));
            frmItem.Children.Add(CreateDetailRow("ProductOwnerName", "MediumGrayLabelStyle"));

            var noteLabel = new Label
            {
                Style = (Style)GetResource("MediumLabelStyle"),
                Margin = new Thickness(3, 0, 0, 0)
            };
            // The caption, a literal space and the note are joined into one formatted label, so
            // both read on a single line.
            var captionSpan = new Span
            {
                Style = (Style)GetResource("IconLabel14"),
                TextColor = (Color)GetResource("GrayColor")
            };
            captionSpan.SetBinding(Span.TextProperty, "ChosenCaption");
            var noteSpan = new Span { TextColor = (Color)GetResource("GrayColor") };
            noteSpan.SetBinding(Span.TextProperty, "Note");
            var formattedNote = new FormattedString();
            formattedNote.Spans.Add(captionSpan);
            formattedNote.Spans.Add(new Span { Text = " " });
            formattedNote.Spans.Add(noteSpan);
            noteLabel.FormattedText = formattedNote;
            frmItem.Children.Add(noteLabel);

            contentGrid.Children.Add(frmItem);
            infoFrame.Content = contentGrid;
            itemGrid.Children.Add(infoFrame);

            // Tag actions
            var actionGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false
            };
            Grid.SetRow(actionGrid, 1);
            // The actions start hidden and follow the item's IsDisplayExtra flag.
            actionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The edit and delete frames land in rows 0 and 1. Edit passes null to keep the
            // style's icon color, while delete is red. orderItem is passed so each tap can hand
            // over the row's item.
            actionGrid.Children.Add(CreateActionFrame(0, "BindingContext.EditProductPartOnTagCommand", IconFont.Pen, "Cập nhật", null, orderItem));
            actionGrid.Children.Add(CreateActionFrame(1, "BindingContext.DeleteProductPartOnTagCommand", IconFont.Delete, "Xóa", Color.Red, orderItem));

            itemGrid.Children.Add(actionGrid);
            orderItem.Children.Add(itemGrid);

            orderItem.Children.Add(new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray
            });

            return orderItem;
        }

        /// <summary>
        /// Only column 1 receives a label, so the auto-sized column 0 stays empty and the text
        /// fills the star column.
        /// </summary>
        private Grid CreateDetailRow(string path, string styleKey)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var label = new Label { Style = (Style)GetResource(styleKey) };
            Grid.SetColumn(label, 1);
            label.SetBinding(Label.TextProperty, path);
            row.Children.Add(label);

            return row;
        }

        private Frame CreateActionFrame(int row, string commandPath, string icon, string caption, Color? iconColor, StackLayout orderItem)
        {
            var frame = new Frame
            {
                Style = (Style)GetResource("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3)
            };
            Grid.SetRow(frame, row);

            var tap = new TapGestureRecognizer();
            // The command path is resolved from ItemsListView, so the command comes from the
            // list's view model rather than from the row item bound to this template.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            // The parameter is the row's BindingContext, so the command receives the item whose
            // action was tapped.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            frame.GestureRecognizers.Add(tap);

            var container = new StackLayout();
            var line = new StackLayout
            {
                Style = (Style)GetResource("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label
            {
                Style = (Style)GetResource("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // With no color given, the icon keeps whatever color its style sets.
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            // A "." path with the string itself as source just yields that icon string.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            line.Children.Add(iconLabel);

            line.Children.Add(new Label
            {
                Text = caption,
                Style = (Style)GetResource("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            });

            container.Children.Add(line);
            frame.Content = container;

            return frame;
        }

        /// <summary>
        /// The page's own resources are checked first, then the application's; a key found in
        /// neither makes the application dictionary's indexer throw.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
