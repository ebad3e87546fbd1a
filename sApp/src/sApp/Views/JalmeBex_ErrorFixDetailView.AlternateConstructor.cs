/*
 * Builds in code the row template for a list of error-fix steps, on a page whose view model is
 * created with the page itself. The constructor sets the binding context, loads the XAML, and then
 * gives the list a DataTemplate whose factory builds each row. A row is a card with a tappable
 * picture and labels bound to the item. Below it is an action area that is shown only while the
 * item's IsDisplayExtra is true. Every tap runs a command found on the page view model through the
 * list view, and passes the row's item as the parameter.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixDetailView : ContentPage
    {
        public JalmeBex_ErrorFixDetailView()
        {
            // The context is set before InitializeComponent, so bindings created while the XAML
            // loads already have a view model to resolve against.
            this.BindingContext = new JalmeBex_ParFixErrorDetailViewModel(this);
            InitializeComponent();
            // This must follow InitializeComponent, because that call assigns the
            // ErrorFixDetailListView field. The factory form builds a fresh view tree each time
            // the list asks for a row.
            ErrorFixDetailListView.ItemTemplate = new DataTemplate(CreateErrorFixDetailItem);
        }

        // Builds one row of the error fix step list.
        private View CreateErrorFixDetailItem()
        {
            // The outer container inherits the row's item as its BindingContext. Every tap in the
            // row reads that item as its command parameter.
            var orderItem = new StackLayout();

            var itemGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var frmItem = new StackLayout
            {
                Style = FindStyle("CardViewStackLayoutStyle")
            };
            // Text goes in the star-width column 1 of contentGrid, and the picture goes in the
            // auto-width column 0.
            Grid.SetColumn(frmItem, 1);

            var picture = new CachedImage
            {
                LoadingPlaceholder = "nopicture.png",
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(picture, 0);
            picture.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
            // Width and height are both bound to the text stack's Height, so the picture stays
            // square beside it. A stack measuring 120 high requests a 120 by 120 picture.
            picture.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            picture.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
            // Tapping the picture runs the take-and-upload command on the page view model, with
            // this row's item as the parameter.
            picture.GestureRecognizers.Add(CreateItemTap("TakeAndUploadFixErrorDetailPictureCommand", orderItem));

            var idLabel = new Label
            {
                Style = FindStyle("MediumLabelStyle"),
                IsVisible = false
            };
            // The Id is bound into the card but never shown, because the label is created with
            // IsVisible false.
            idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
            frmItem.Children.Add(idLabel);

            var nameGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // CreateCaption always places the caption in column 0, leaving column 1 for the bound
            // value.
            nameGrid.Children.Add(CreateCaption("Bước xử lý"));
            var nameLabel = new Label
            {
                Style = FindStyle("MediumBlackLabelStyle"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameGrid.Children.Add(nameLabel);
            frmItem.Children.Add(nameGrid);

            var completedGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            completedGrid.Children.Add(CreateCaption("Đã hoàn thành"));
            var completedSwitch = new Switch
            {
                IsEnabled = false,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(completedSwitch, 1);
            completedSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsCompleted"));
            completedGrid.Children.Add(completedSwitch);
            frmItem.Children.Add(completedGrid);

            var noteGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            noteGrid.Children.Add(CreateCaption("Mô tả thêm"));
            var noteLabel = new Label
            {
                Style = FindStyle("MediumBlackLabelStyle"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(noteLabel, 1);
            noteLabel.SetBinding(Label.TextProperty, new Binding("Note"));
            noteGrid.Children.Add(noteLabel);
            frmItem.Children.Add(noteGrid);

            var contentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            contentGrid.Children.Add(picture);
            contentGrid.Children.Add(frmItem);

            var cardFrame = new Frame
            {
                Style = FindStyle("FrameCardViewStyleNoColor"),
                Content = contentGrid
            };
            Grid.SetRow(cardFrame, 0);
            // The card's background follows the item's ChosenColor and updates whenever that
            // property changes.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
            itemGrid.Children.Add(cardFrame);

            var extraGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(extraGrid, 1);
            // The whole action area collapses unless the item's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));
            // The two actions use rows 0 and 2 of the three auto-height rows. Each action frame
            // gets its own tap bound to a different page-level command.
            extraGrid.Children.Add(CreateActionFrame(0, IconFont.FileReplace, Color.Chocolate, "Thay thế linh kiện", "ReplacteProductPartOnFixDetailCommand", orderItem));
            extraGrid.Children.Add(CreateActionFrame(2, IconFont.Delete, Color.Red, "Xóa", "DeleteErrorFixDetailCommand", orderItem));
            itemGrid.Children.Add(extraGrid);

            orderItem.Children.Add(itemGrid);
            return orderItem;
        }

        /// <summary>
        /// Makes a gray caption with fixed text, placed in column 0 of whichever grid it is added
        /// to.
        /// </summary>
        private Label CreateCaption(string text)
        {
            var label = new Label
            {
                Text = text,
                Style = FindStyle("MediumGrayLabelStyle"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(label, 0);
            return label;
        }

        private Frame CreateActionFrame(int row, string icon, Color iconColor, string text, string commandPath, StackLayout orderItem)
        {
            var iconLabel = new Label
            {
                Style = FindStyle("IconLabel14"),
                TextColor = iconColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding to "." with the icon string as source makes the glyph string itself the
            // label text.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));

            var textLabel = new Label
            {
                Text = text,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var actionLayout = new StackLayout
            {
                Style = FindStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal,
                Children = { iconLabel, textLabel }
            };

            var frame = new Frame
            {
                Style = FindStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3),
                Content = new StackLayout { Children = { actionLayout } }
            };
            Grid.SetRow(frame, row);
            // The tap sits on the outer frame, so a tap anywhere on the icon or text triggers it.
            frame.GestureRecognizers.Add(CreateItemTap(commandPath, orderItem));
            return frame;
        }

        /// <summary>
        /// Builds a tap that resolves its command on the page's view model, not on the row item
        /// that the row's views inherit as their context.
        /// </summary>
        private TapGestureRecognizer CreateItemTap(string commandPath, StackLayout orderItem)
        {
            var tap = new TapGestureRecognizer();
            // The path is prefixed with BindingContext and sourced from the list view. For
            // example, "DeleteErrorFixDetailCommand" resolves to
            // ErrorFixDetailListView.BindingContext.DeleteErrorFixDetailCommand.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + commandPath, source: ErrorFixDetailListView));
            // The parameter tracks orderItem's BindingContext, so a reused row passes whichever
            // item it currently shows.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            return tap;
        }

        /// <summary>
        /// Looks up a style in the page's own resources first, then falls back to the application
        /// resources.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (this.Resources.TryGetValue(key, out object value))
                return (Style)value;
            // If the key is in neither dictionary, the indexer throws KeyNotFoundException. Either
            // cast throws InvalidCastException if the resource under the key is not a Style.
            return (Style)Application.Current.Resources[key];
        }
    }
}
