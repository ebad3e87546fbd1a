/*
 * Builds the return-order list page in code; LoadDataCommand runs both when the page appears and
 * on pull-to-refresh, whose spinner follows IsBusy.
 */
using System;

using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Rg.Plugins.Popup.Extensions;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ReturnOrderListView : ContentPage
    {
        /// <summary>
        /// Horizontal OrderStatusItems list, inside a panel that starts hidden.
        /// </summary>
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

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
            rootGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            };

            // Order status strip (hidden)
            var orderStatusPanel = new StackLayout
            {
                HeightRequest = 72d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3d),
                IsVisible = false
            };
            Grid.SetRow(orderStatusPanel, 1);

            var orderStatusRefresh = new RefreshView();

            ItemsListView2 = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 }
            };
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, new Binding("OrderStatusItems"));

            var orderStatusLoader = new OrderStatusItemTemplate { root = this };
            var orderStatusTemplate = new DataTemplate(orderStatusLoader.LoadDataTemplate);
            orderStatusLoader.parentValues = new object[] { orderStatusTemplate, ItemsListView2, orderStatusRefresh, orderStatusPanel, rootGrid, this };
            ItemsListView2.ItemTemplate = orderStatusTemplate;

            orderStatusRefresh.Content = ItemsListView2;
            orderStatusPanel.Children.Add(orderStatusRefresh);
            rootGrid.Children.Add(orderStatusPanel);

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

            // Return orders
            var ordersRefresh = new RefreshView();
            Grid.SetRow(ordersRefresh, 3);
            ordersRefresh.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));
            ordersRefresh.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 }
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

            var returnOrderLoader = new ReturnOrderItemTemplate { root = this };
            var returnOrderTemplate = new DataTemplate(returnOrderLoader.LoadDataTemplate);
            returnOrderLoader.parentValues = new object[] { returnOrderTemplate, ItemsListView, ordersRefresh, rootGrid, this };
            ItemsListView.ItemTemplate = returnOrderTemplate;

            ordersRefresh.Content = ItemsListView;
            rootGrid.Children.Add(ordersRefresh);

            // Footer
            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 4);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeButton = new Button();
            Grid.SetColumn(closeButton, 3);
            closeButton.Text = IconFont.Close;
            closeButton.Style = (Style)Application.Current.Resources["IconButtonPrimary29"];
            closeButton.TextColor = Color.Red;
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            closeButton.VerticalOptions = LayoutOptions.Center;
            footerGrid.Children.Add(closeButton);
            rootGrid.Children.Add(footerGrid);

            Content = rootGrid;
        }
    }
}
