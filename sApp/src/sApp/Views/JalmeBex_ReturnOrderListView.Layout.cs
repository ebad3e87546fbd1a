/*
 * Builds the order list page in code: it loads data on Appearing and on pull-to-refresh, and has a
 * search bar, an order list, and a close button.
 */
namespace sApp.Views
{
    using System;
    using System.Runtime.CompilerServices;
    using Corcav.Behaviors;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class JalmeBex_ReturnOrderListView : ContentPage
    {
        /// <summary>
        /// Horizontal list bound to OrderStatusItems, inside a status panel that starts invisible.
        /// </summary>
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        /// <summary>
        /// LoadDataCommand runs both when the page appears and on pull-to-refresh, and IsBusy
        /// drives the refresh spinner one-way.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Danh sách đơn hàng";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Order status strip (hidden)
            var statusPanel = new StackLayout
            {
                HeightRequest = 72d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3d),
                IsVisible = false
            };
            Grid.SetRow(statusPanel, 1);

            var statusRefreshView = new RefreshView();
            ItemsListView2 = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 }
            };
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, "OrderStatusItems");

            var statusItemTemplate = new DataTemplate();
            var statusTemplateLoader = new OrderStatusTemplateLoader();
            statusTemplateLoader.parentValues = new object[] { statusItemTemplate, ItemsListView2, statusRefreshView, statusPanel, rootGrid, this };
            statusTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)statusItemTemplate).LoadTemplate = statusTemplateLoader.LoadDataTemplate;
            ItemsListView2.ItemTemplate = statusItemTemplate;

            statusRefreshView.Content = ItemsListView2;
            statusPanel.Children.Add(statusRefreshView);
            rootGrid.Children.Add(statusPanel);

            // Search
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar();
            Grid.SetColumn(txtSearchBar, 0);
            txtSearchBar.Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"];
            txtSearchBar.Placeholder = "Tìm đơn hàng";
            searchGrid.Children.Add(txtSearchBar);
            rootGrid.Children.Add(searchGrid);

            // Order list
            var orderRefreshView = new RefreshView();
            Grid.SetRow(orderRefreshView, 3);
            orderRefreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            orderRefreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 }
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");

            var orderItemTemplate = new DataTemplate();
            var orderTemplateLoader = new OrderItemTemplateLoader();
            orderTemplateLoader.parentValues = new object[] { orderItemTemplate, ItemsListView, orderRefreshView, rootGrid, this };
            orderTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)orderItemTemplate).LoadTemplate = orderTemplateLoader.LoadDataTemplate;
            ItemsListView.ItemTemplate = orderItemTemplate;

            orderRefreshView.Content = ItemsListView;
            rootGrid.Children.Add(orderRefreshView);

            // Footer with close button
            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 4);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeLabel = new Label();
            Grid.SetColumn(closeLabel, 3);
            closeLabel.Text = Favorite.IconFont.Close;
            closeLabel.Style = (Style)Application.Current.Resources["IconLabelCloseB"];
            closeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            closeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeLabel.GestureRecognizers.Add(closeTap);

            footerGrid.Children.Add(closeLabel);
            rootGrid.Children.Add(footerGrid);

            Content = rootGrid;
        }
    }
}
