/*
 * Builds the page's controls in code and binds them to its binding context; appearing runs
 * LoadCommand, and a button floating over the order list runs AddCommand.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using Syncfusion.XForms.BadgeView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_PurchaseOrderListView : ContentPage
    {
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Quản lý mua hàng";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var confirmedIconLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(confirmedIconLabel, 0);
            confirmedIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.CheckAll));

            var confirmedLabel = new Label
            {
                Text = "ĐÃ XÁC NHẬN",
                Style = (Style)Application.Current.Resources["LargeLabelStyle"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(confirmedLabel, 1);

            var quantityBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new Image
                {
                    Source = "wallet.png",
                    HeightRequest = 39,
                    WidthRequest = 39
                }
            };
            Grid.SetColumn(quantityBadge, 3);
            quantityBadge.SetBinding(SfBadgeView.BadgeTextProperty, "TotalQuantity");

            var headerGrid = new Grid { Margin = new Thickness(8) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.Children.Add(confirmedIconLabel);
            headerGrid.Children.Add(confirmedLabel);
            headerGrid.Children.Add(quantityBadge);

            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(headerLayout, 0);
            headerLayout.Children.Add(headerGrid);

            ItemsListView2 = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 },
                ItemTemplate = CreateStatusItemTemplate()
            };
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, "OrderStatusItems");

            var statusRefreshView = new RefreshView { Content = ItemsListView2 };

            var statusLayout = new StackLayout
            {
                HeightRequest = 72,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3),
                IsVisible = false
            };
            statusLayout.Children.Add(statusRefreshView);

            txtSearchBar = new SearchBar
            {
                Placeholder = "Tìm đơn hàng",
                FontSize = 13
            };

            ItemsListView = new CollectionView
            {
                ItemTemplate = new DataTemplate(CreateOrderItemView)
            };
            Grid.SetRow(ItemsListView, 2);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");

            var ordersLayout = new StackLayout { Margin = new Thickness(0, 19, 0, 0) };
            Grid.SetRow(ordersLayout, 1);
            ordersLayout.Children.Add(ItemsListView);

            var ordersScrollView = new ScrollView { Content = ordersLayout };
            AbsoluteLayout.SetLayoutBounds(ordersScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ordersScrollView, AbsoluteLayoutFlags.SizeProportional);

            var addButton = new Button
            {
                Text = IconFont.PenPlus,
                Style = (Style)Application.Current.Resources["IconButtonRed28"],
                TextColor = Color.Chocolate
            };
            AbsoluteLayout.SetLayoutBounds(addButton, new Rectangle(0.978, 0.978, 68, 68));
            AbsoluteLayout.SetLayoutFlags(addButton, AbsoluteLayoutFlags.PositionProportional);
            Grid.SetColumn(addButton, 1);
            addButton.SetBinding(Button.CommandProperty, "AddCommand");

            var ordersAbsoluteLayout = new AbsoluteLayout();
            ordersAbsoluteLayout.Children.Add(ordersScrollView);
            ordersAbsoluteLayout.Children.Add(addButton);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(headerLayout);
            rootLayout.Children.Add(statusLayout);
            rootLayout.Children.Add(txtSearchBar);
            rootLayout.Children.Add(ordersAbsoluteLayout);

            Content = rootLayout;
        }
    }
}
