/*
 * Builds the order-tracking page in code: a header whose badge shows TotalQuantity, a horizontal
 * status strip, a search bar, and an order list with a floating close button. The page's Appearing
 * event runs LoadCommand.
 */
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;
using Syncfusion.XForms.BadgeView;
namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderStatusView : ContentPage
    {
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        /// <summary>
        /// Registered under this name in the page's name scope so that name lookups find it.
        /// </summary>
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "THEO DÕI ĐƠN HÀNG";

            var appearingBehavior = new EventToCommand();
            appearingBehavior.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(EventToCommand.CommandProperty, new Binding("LoadCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingBehavior);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootLayout = new StackLayout();

            // Header
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)GetStaticResource("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid
            {
                Margin = new Thickness(8)
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var iconLabel = new Label
            {
                TextColor = (Color)GetStaticResource("SecondaryTextColor"),
                Style = (Style)GetStaticResource("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Tractor));
            Grid.SetColumn(iconLabel, 0);
            headerGrid.Children.Add(iconLabel);

            var titleLabel = new Label
            {
                Text = "THEO DÕI ĐƠN HÀNG",
                Style = (Style)GetStaticResource("LargeLabelStyle"),
                TextColor = (Color)GetStaticResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var quantityBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new Image
                {
                    Source = ImageSource.FromFile("wallet.png"),
                    HeightRequest = 39,
                    WidthRequest = 39
                }
            };
            Grid.SetColumn(quantityBadge, 3);
            quantityBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("TotalQuantity"));
            headerGrid.Children.Add(quantityBadge);

            headerLayout.Children.Add(headerGrid);
            rootLayout.Children.Add(headerLayout);

            // Order status strip
            var statusLayout = new StackLayout
            {
                HeightRequest = 72,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var statusRefreshView = new RefreshView();
            ItemsListView2 = new CollectionView
            {
                StyleId = "ItemsListView2",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 }
            };
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, new Binding("OrderStatusItems"));

            var statusTemplateLoader = new OrderStatusTemplateLoader { root = this };
            var statusTemplate = new DataTemplate(statusTemplateLoader.LoadDataTemplate);
            statusTemplateLoader.parentValues = new object[] { statusTemplate, ItemsListView2, statusRefreshView, statusLayout, rootLayout, this };
            ItemsListView2.ItemTemplate = statusTemplate;

            statusRefreshView.Content = ItemsListView2;
            statusLayout.Children.Add(statusRefreshView);
            rootLayout.Children.Add(statusLayout);

            // Search
            txtSearchBar = new SearchBar
            {
                StyleId = "txtSearchBar",
                Placeholder = "Tìm đơn hàng",
                FontSize = 13
            };
            rootLayout.Children.Add(txtSearchBar);

            // Order list
            var contentLayout = new AbsoluteLayout();
            var ordersScrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(ordersScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ordersScrollView, AbsoluteLayoutFlags.SizeProportional);

            var ordersLayout = new StackLayout
            {
                Margin = new Thickness(0, 19, 0, 0)
            };
            Grid.SetRow(ordersLayout, 1);

            ItemsListView = new CollectionView
            {
                StyleId = "ItemsListView"
            };
            Grid.SetRow(ItemsListView, 2);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);

            var orderTemplateLoader = new OrderTemplateLoader { root = this };
            var orderTemplate = new DataTemplate(orderTemplateLoader.LoadDataTemplate);
            orderTemplateLoader.parentValues = new object[] { orderTemplate, ItemsListView, ordersLayout, ordersScrollView, contentLayout, rootLayout, this };
            ItemsListView.ItemTemplate = orderTemplate;

            ordersLayout.Children.Add(ItemsListView);
            ordersScrollView.Content = ordersLayout;
            contentLayout.Children.Add(ordersScrollView);

            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = (Style)GetStaticResource("IconButtonRed28"),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(closeButton, new Rectangle(0.978, 0.978, 68, 68));
            AbsoluteLayout.SetLayoutFlags(closeButton, AbsoluteLayoutFlags.PositionProportional);
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            contentLayout.Children.Add(closeButton);

            rootLayout.Children.Add(contentLayout);
            Content = rootLayout;
        }

        private static object GetStaticResource(string key)
        {
            // Reads application-level resources only, and a missing key throws from the dictionary
            // indexer.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The status-strip loader the page names: each call builds one status card with
        /// CreateStatusItem (.StatusItem.cs).
        /// </summary>
        private sealed class OrderStatusTemplateLoader
        {
            internal sShop_Client_SaleOrderStatusView root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.CreateStatusItem();
        }
    }
}
