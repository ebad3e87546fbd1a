/*
 * Builds the order-history page entirely in code, binding header badge, status strip, search list
 * and close button to view-model properties, loading on each Appearing.
 */
using Corcav.Behaviors;
using elviZo.Models;
using Syncfusion.XForms.BadgeView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderHistoryView : ContentPage
    {
        public sShop_Client_SaleOrderHistoryView()
        {
            InitializeComponent();
        }

        private static T Resource<T>(string key)
        {
            // A missing key or a value of another type throws here, so the page fails to
            // construct.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            Title = "Lịch sử đặt hàng";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var root = new StackLayout();

            // Header
            var header = new StackLayout
            {
                BackgroundColor = Resource<Color>("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var headerGrid = new Grid { Margin = new Thickness(8) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var historyIcon = new Label
            {
                TextColor = Resource<Color>("SecondaryTextColor"),
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(historyIcon, 0);
            historyIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.History));
            headerGrid.Children.Add(historyIcon);

            var titleLabel = new Label
            {
                Text = "LỊCH SỬ ĐẶT HÀNG",
                Style = Resource<Style>("LargeLabelStyle"),
                TextColor = Resource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var quantityBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(quantityBadge, 3);
            quantityBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("TotalQuantity"));
            quantityBadge.Content = new Image
            {
                Source = ImageSource.FromFile("wallet.png"),
                HeightRequest = 39,
                WidthRequest = 39
            };
            headerGrid.Children.Add(quantityBadge);

            header.Children.Add(headerGrid);
            root.Children.Add(header);

            // Order status strip
            var statusPanel = new StackLayout
            {
                HeightRequest = 72,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3),
                IsVisible = false
            };

            ItemsListView2 = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 },
                ItemTemplate = new DataTemplate(CreateOrderStatusItemView)
            };
            ItemsListView2.StyleId = "ItemsListView2";
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, new Binding("OrderStatusItems"));

            var statusRefresh = new RefreshView { Content = ItemsListView2 };
            statusPanel.Children.Add(statusRefresh);
            root.Children.Add(statusPanel);

            // Search
            txtSearchBar = new SearchBar
            {
                Placeholder = "Tìm đơn hàng",
                FontSize = 13
            };
            txtSearchBar.StyleId = "txtSearchBar";
            root.Children.Add(txtSearchBar);

            // Order list with close button
            var content = new AbsoluteLayout();

            var scroll = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(scroll, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scroll, AbsoluteLayoutFlags.SizeProportional);

            var listPanel = new StackLayout { Margin = new Thickness(0, 19, 0, 0) };
            Grid.SetRow(listPanel, 1);

            ItemsListView = new CollectionView
            {
                ItemTemplate = new DataTemplate(CreateOrderItemView)
            };
            ItemsListView.StyleId = "ItemsListView";
            Grid.SetRow(ItemsListView, 2);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

            listPanel.Children.Add(ItemsListView);
            scroll.Content = listPanel;
            content.Children.Add(scroll);

            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = Resource<Style>("IconButtonRed28"),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(closeButton, new Rectangle(0.978, 0.978, 68, 68));
            AbsoluteLayout.SetLayoutFlags(closeButton, AbsoluteLayoutFlags.PositionProportional);
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            content.Children.Add(closeButton);

            root.Children.Add(content);

            Content = root;
        }
    }
}
