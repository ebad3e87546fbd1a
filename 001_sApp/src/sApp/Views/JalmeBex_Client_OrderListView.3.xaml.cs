using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;
using sApp.Models;
using sApp.Resources;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_OrderListView : ContentPage
    {
        public JalmeBex_Client_OrderListView()
        {
            InitializeComponent();

            // The factory runs once for each cell the list creates, so every card gets its own
            // view tree, gesture interests and handler hookup.
            ItemsListView.ItemTemplate = new DataTemplate(CreateOrderItemView);
            // The action buttons bind to "BindingContext.*Command" with the list view as their
            // source. Giving the list the page view model makes those commands come from this view
            // model, not from the order item behind each card.
            ItemsListView.BindingContext = ViewModel;
            NavigationPage.SetHasBackButton(this, false);
        }

        // Called when View in navigation stack becomes enabled and visible
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The load runs only on the first appearance. The flag is set after both calls, so if
            // either call throws, the flag stays false and the next appearance tries the load
            // again.
            if (!ViewModel.IsInitData)
            {
                ViewModel.LoadDataFromServer(1);
                ViewModel.LoadFunction();
                ViewModel.IsInitData = true;
            }

        }

        // Builds one order card: summary on top, action buttons below, then a separator line
        private View CreateOrderItemView()
        {
            // A new collection is built for each card, so cards never share gesture interests.
            // Single tap, long press and double tap all reach the same handler.
            var interests = new GestureCollection
            {
                CreateGestureInterest(GestureType.SingleTap),
                CreateGestureInterest(GestureType.LongPress),
                CreateGestureInterest(GestureType.DoubleTap)
            };

            var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // This label stays hidden but keeps the order Id bound inside the card.
            var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");

            var summaryLayout = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
            summaryLayout.Children.Add(idLabel);
            summaryLayout.Children.Add(CreateInfoRow("Bàn phục vụ", "TableName"));
            summaryLayout.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));
            summaryLayout.Children.Add(CreateInfoRow("Thời gian đặt", "OrderDateEx"));
            summaryLayout.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

            var summaryFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            // The card colour comes from the item's ChosenColor, so the item can mark a card as
            // selected or highlighted.
            summaryFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            summaryFrame.Content = new StackLayout { Children = { summaryLayout } };
            Grid.SetRow(summaryFrame, 0);
            mainGrid.Children.Add(summaryFrame);

            var actionsGrid = new Grid { BackgroundColor = Color.Transparent };
            // There is one Auto row for each of the four action frames, rows 0 to 3. Adding an
            // action means adding a row here too.
            for (int i = 0; i < 4; i++)
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The action rows show only while the bound item's IsDisplayExtra is true. When they
            // are hidden, the Auto row below the summary shrinks to nothing.
            actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            Grid.SetRow(actionsGrid, 1);

            actionsGrid.Children.Add(CreateActionFrame(0, "BindingContext.ViewDetailCommand", IconFont.ViewList, "Xem lại"));
            actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", IconFont.Pen, "Chỉnh sửa"));
            actionsGrid.Children.Add(CreateActionFrame(2, "BindingContext.PrintCommand", IconFont.Lifebuoy, "Thanh toán"));
            actionsGrid.Children.Add(CreateActionFrame(3, "BindingContext.DeleteCommand", IconFont.Delete, "Hủy", Color.Red));
            mainGrid.Children.Add(actionsGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3, 0, 0, 0)
            };

            var itemView = new GesturesContentView
            {
                Content = new StackLayout { Children = { mainGrid, separator } }
            };
            itemView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            itemView.GestureRecognized += GesturesContentView_GestureRecognized;
            // The interests are attached after the handler is subscribed, so the card is fully
            // wired before any gesture can be reported.
            itemView.SetValue(Gestures.InterestsProperty, interests);
            return itemView;
        }

        private static GestureInterest CreateGestureInterest(GestureType gestureType)
        {
            var interest = new GestureInterest();
            interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
            return interest;
        }

        private Grid CreateInfoRow(string caption, string valuePath)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            grid.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Style = FindStyle("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            Grid.SetColumn(valueLabel, 1);
            grid.Children.Add(valueLabel);

            return grid;
        }

        private Frame CreateActionFrame(int row, string commandPath, string icon, string caption, Color? iconColor = null)
        {
            var frame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(frame, row);

            var tap = new TapGestureRecognizer();
            // No CommandParameter is set, so each command runs with a null parameter. It has to
            // work out the target order some other way.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);

            var iconLabel = new Label
            {
                Style = FindStyle("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding "." to a constant string source shows the icon glyph text itself.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            // With no colour given, the icon keeps the colour from its style. Only the cancel
            // action overrides it, with red.
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var content = new StackLayout
            {
                Style = FindStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };
            content.Children.Add(iconLabel);
            content.Children.Add(captionLabel);

            frame.Content = new StackLayout { Children = { content } };
            return frame;
        }

        /// <summary>
        /// Page resources are checked first, then application resources. A missing key, or a value
        /// that is not a Style, returns null, and the element then keeps its default look.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
