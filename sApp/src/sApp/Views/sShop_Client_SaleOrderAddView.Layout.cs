/*
 * Builds the order-creation page in code, binding the cart badge, the add button, the cart list,
 * the customer, the total and the order button to view-model properties and commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Models;

using System.Net.Sockets;

using Newtonsoft.Json;
using Xamarin.Forms.Internals;

using sApp.Favorite;
using sApp.CustomRenderer;
using Syncfusion.XForms.BadgeView;

namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderAddView : ContentPage
    {
        private SearchBar txtSearchBar;
        private ListView ItemsListView;
        private static object FindStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// ItemsListView is registered by name in the page's name scope before the page is given to
        /// the item template loader, so item templates can look it up.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Tạo đơn hàng";

            var appearingCommand = new Corcav.Behaviors.EventToCommand();
            appearingCommand.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, new Binding("RefreshUICommand"));
            var pageBehaviors = new Corcav.Behaviors.BehaviorCollection();
            pageBehaviors.Add(appearingCommand);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, pageBehaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header with the cart badge
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)FindStaticResource("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid { Margin = new Thickness(8) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var shoppingIconLabel = new Label
            {
                TextColor = (Color)FindStaticResource("SecondaryTextColor"),
                Style = (Style)FindStaticResource("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(shoppingIconLabel, 0);
            shoppingIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Shopping));
            headerGrid.Children.Add(shoppingIconLabel);

            var cartTitleLabel = new Label
            {
                Text = "GIỎ HÀNG",
                Style = (Style)FindStaticResource("LargeLabelStyle"),
                TextColor = (Color)FindStaticResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartTitleLabel, 1);
            headerGrid.Children.Add(cartTitleLabel);

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartBadge, 3);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("AddCartQuantity"));

            var cartIconLabel = new Label
            {
                TextColor = (Color)FindStaticResource("SecondaryTextColor"),
                Style = (Style)FindStaticResource("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cartIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            cartBadge.Content = cartIconLabel;
            headerGrid.Children.Add(cartBadge);

            headerLayout.Children.Add(headerGrid);
            rootGrid.Children.Add(headerLayout);

            // Product list title
            var productTitleLayout = new StackLayout { Margin = new Thickness(0, 19, 0, 0) };
            Grid.SetRow(productTitleLayout, 1);
            var productTitleLabel = new Label
            {
                Text = "DANH SÁCH SẢN PHẨM",
                Margin = new Thickness(0, 8, 0, 0),
                Style = (Style)FindStaticResource("LargeLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            productTitleLayout.Children.Add(productTitleLabel);
            rootGrid.Children.Add(productTitleLayout);

            // Search bar and add button
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar
            {
                StyleId = "txtSearchBar",
                Placeholder = "Tên sản phẩm",
                FontSize = 13
            };
            Grid.SetColumn(txtSearchBar, 0);
            searchGrid.Children.Add(txtSearchBar);

            var addProductButton = new Button
            {
                Text = IconFont.Plus,
                Style = (Style)FindStaticResource("IconButtonRed28")
            };
            Grid.SetColumn(addProductButton, 1);
            addProductButton.SetBinding(Button.CommandProperty, new Binding("AddCartProductsCommand"));
            searchGrid.Children.Add(addProductButton);
            rootGrid.Children.Add(searchGrid);

            // Cart products
            var listGrid = new Grid();
            Grid.SetRow(listGrid, 3);
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ItemsListView",
                HasUnevenRows = true
            };
            Grid.SetRow(ItemsListView, 0);
            ItemsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("CartProducts"));
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);
            var cartProductTemplate = new OrderItemTemplateLoader();
            cartProductTemplate.root = this;
            ItemsListView.ItemTemplate = new DataTemplate(cartProductTemplate.LoadDataTemplate);
            listGrid.Children.Add(ItemsListView);

            var listFooterGrid = new Grid();
            Grid.SetRow(listFooterGrid, 1);
            listFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            listFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            listFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            listGrid.Children.Add(listFooterGrid);
            rootGrid.Children.Add(listGrid);

            // Footer with customer, total and order button
            var footerGrid = new Grid { Margin = new Thickness(3) };
            Grid.SetRow(footerGrid, 4);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var customerFrame = new Frame
            {
                Style = (Style)FindStaticResource("FrameCardViewStyle2"),
                IsVisible = false
            };
            Grid.SetColumn(customerFrame, 0);
            var customerTap = new TapGestureRecognizer();
            customerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCustomerCommand"));
            customerFrame.GestureRecognizers.Add(customerTap);

            var customerLayout = new StackLayout
            {
                Style = (Style)FindStaticResource("itemsCardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var customerIconLabel = new Label
            {
                Style = (Style)FindStaticResource("IconLabel"),
                VerticalOptions = LayoutOptions.Center
            };
            customerIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
            customerLayout.Children.Add(customerIconLabel);
            var customerNameLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            customerNameLabel.SetBinding(Label.TextProperty, new Binding("Customer.Name"));
            customerLayout.Children.Add(customerNameLabel);
            customerFrame.Content = customerLayout;
            footerGrid.Children.Add(customerFrame);

            var totalAmountEntry = new SEntry
            {
                Placeholder = "Tổng tiền hàng",
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindStaticResource("SmallEntryStyle")
            };
            Grid.SetColumn(totalAmountEntry, 1);
            totalAmountEntry.SetBinding(Entry.TextProperty, new Binding("TotalAmount"));
            footerGrid.Children.Add(totalAmountEntry);

            var saveFrame = new Frame { Style = (Style)FindStaticResource("FrameCardViewStyle") };
            Grid.SetColumn(saveFrame, 3);
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SaveCommand"));
            saveFrame.GestureRecognizers.Add(saveTap);

            var saveLayout = new StackLayout
            {
                Style = (Style)FindStaticResource("itemsCardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };
            var saveIconLabel = new Label
            {
                Style = (Style)FindStaticResource("IconLabel"),
                VerticalOptions = LayoutOptions.Center
            };
            saveIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ContentSave));
            saveLayout.Children.Add(saveIconLabel);
            var saveTextLabel = new Label
            {
                Text = "Đặt hàng",
                HorizontalOptions = LayoutOptions.Start
            };
            saveLayout.Children.Add(saveTextLabel);
            saveFrame.Content = saveLayout;
            footerGrid.Children.Add(saveFrame);
            rootGrid.Children.Add(footerGrid);

            Content = rootGrid;
        }
    }
}
