/*
 * Builds the order-tracking page's view tree in code and binds it by property name to the page's
 * BindingContext. A root grid stacks three auto-height rows (header with a TotalQuantity badge, a
 * hidden horizontal status strip, a search bar with an AddCommand badge) above a star row that
 * holds the order list. The Appearing event runs LoadConfirmedOrderCommand through an
 * EventToCommand behavior. Colors and styles come from application resources through Resource<T>,
 * so those keys must exist before InitializeComponent runs.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    /// <summary>
    /// SaleOrderCurrentView
    /// </summary>
    public partial class sShop_Shop_SaleOrderCurrentView : ContentPage
    {
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "THEO DÕI ĐƠN HÀNG";

            var appearingBehavior = new EventToCommand();
            appearingBehavior.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(EventToCommand.CommandProperty, new Binding("LoadConfirmedOrderCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingBehavior);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var headerLayout = new StackLayout
            {
                BackgroundColor = Resource<Color>("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid { Margin = new Thickness(8) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var checkLabel = new Label
            {
                TextColor = Resource<Color>("SecondaryTextColor"),
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            checkLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Check));
            Grid.SetColumn(checkLabel, 0);
            headerGrid.Children.Add(checkLabel);

            var titleLabel = new Label
            {
                Text = "ĐÃ XÁC NHẬN",
                Style = Resource<Style>("LargeLabelStyle"),
                TextColor = Resource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.Start,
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
            Grid.SetColumn(quantityBadge, 4);
            quantityBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("TotalQuantity"));

            var counterLabel = new Label
            {
                TextColor = Resource<Color>("SecondaryTextColor"),
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            counterLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Counter));
            quantityBadge.Content = counterLabel;
            headerGrid.Children.Add(quantityBadge);

            headerLayout.Children.Add(headerGrid);
            rootGrid.Children.Add(headerLayout);

            // Order status strip
            var statusLayout = new StackLayout
            {
                HeightRequest = 72d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3d),
                IsVisible = false
            };
            Grid.SetRow(statusLayout, 1);

            ItemsListView2 = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 },
                ItemTemplate = new DataTemplate(CreateOrderStatusTemplate)
            };
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, new Binding("OrderStatusItems"));

            var statusRefreshView = new RefreshView { Content = ItemsListView2 };
            statusLayout.Children.Add(statusRefreshView);
            rootGrid.Children.Add(statusLayout);

            // Search bar
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar
            {
                Placeholder = "Tìm đơn hàng",
                FontSize = 13
            };
            Grid.SetColumn(txtSearchBar, 0);
            searchGrid.Children.Add(txtSearchBar);

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartBadge, 1);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("AddCartQuantity"));

            var plusLabel = new Label
            {
                TextColor = Resource<Color>("PrimaryColor"),
                Style = Resource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            plusLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            plusLabel.GestureRecognizers.Add(addTap);
            cartBadge.Content = plusLabel;
            searchGrid.Children.Add(cartBadge);

            rootGrid.Children.Add(searchGrid);

            // Orders
            ItemsListView = new CollectionView
            {
                ItemTemplate = new DataTemplate(CreateItemTemplate)
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            rootGrid.Children.Add(ItemsListView);

            Content = rootGrid;
        }

        /// <summary>
        /// Builds one status card per OrderStatusItems entry: StatusDescription fills the star
        /// column and Created takes only the width its text needs.
        /// </summary>
        private static object CreateOrderStatusTemplate()
        {
            var item = new Frame
            {
                BackgroundColor = Resource<Color>("PrimaryColor"),
                Margin = new Thickness(5, 5, 5, 5),
                HasShadow = true,
                CornerRadius = 10,
                Padding = new Thickness(5, 5, 5, 5)
            };

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusLabel = new Label
            {
                Style = Resource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(statusLabel, 0);
            statusLabel.SetBinding(Label.TextProperty, new Binding("StatusDescription"));
            grid.Children.Add(statusLabel);

            var createdLabel = new Label
            {
                Style = Resource<Style>("LargeLabelStyle"),
                TextColor = Resource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(createdLabel, 1);
            createdLabel.SetBinding(Label.TextProperty, new Binding("Created"));
            grid.Children.Add(createdLabel);

            item.Content = grid;
            return item;
        }

        /// <summary>
        /// Builds one order card per Items entry, showing only its Name.
        /// </summary>
        private static object CreateItemTemplate()
        {
            var item = new Frame
            {
                Padding = new Thickness(5, 5, 5, 5),
                Margin = new Thickness(5, 5, 5, 5),
                HasShadow = true,
                CornerRadius = 10
            };

            var grid = new Grid();
            var nameLabel = new Label
            {
                Style = Resource<Style>("LabelStyle")
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            grid.Children.Add(nameLabel);

            item.Content = grid;
            return item;
        }

        /// <summary>
        /// Reads from Application.Current.Resources, so a wrong value type throws
        /// InvalidCastException while the page is being built.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
    }
}
