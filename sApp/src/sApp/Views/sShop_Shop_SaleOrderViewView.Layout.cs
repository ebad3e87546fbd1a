/*
 * Builds the sale order page in code: header, search, cart badge, product list and footer, all
 * bound to the binding context, with LoadCommand run on Appearing.
 */
using Xamarin.Forms;
using sApp.Models;
using sApp.CustomRenderer;
using Corcav.Behaviors;
using Syncfusion.XForms.BadgeView;
using sApp.Favorite;

namespace sApp.Views
{
    public partial class sShop_Shop_SaleOrderViewView : ContentPage
    {
        private SearchBar txtSearchBar;
        private ListView ItemsListView;
        private static T GetStaticResource<T>(string key)
        {
            // The cast throws if the key is missing or holds another type.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Chi tiết đơn đặt hàng";

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, "LoadCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: customer and table
            var headerLayout = new StackLayout
            {
                BackgroundColor = GetStaticResource<Color>("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid { Margin = new Thickness(8) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var customerIconLabel = new Label
            {
                Text = IconFont.Account,
                TextColor = GetStaticResource<Color>("SecondaryTextColor"),
                Style = GetStaticResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(customerIconLabel, 0);
            headerGrid.Children.Add(customerIconLabel);

            var customerNameLabel = new Label
            {
                Style = GetStaticResource<Style>("LargeLabelStyle"),
                TextColor = GetStaticResource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(customerNameLabel, 1);
            customerNameLabel.SetBinding(Label.TextProperty, "Customer.Name");
            var addCustomerTap = new TapGestureRecognizer();
            addCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCustomerCommand");
            customerNameLabel.GestureRecognizers.Add(addCustomerTap);
            headerGrid.Children.Add(customerNameLabel);

            var tableIconLabel = new Label
            {
                Text = IconFont.RoomService,
                TextColor = GetStaticResource<Color>("SecondaryTextColor"),
                Style = GetStaticResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(tableIconLabel, 2);
            headerGrid.Children.Add(tableIconLabel);

            var tableNameLabel = new Label
            {
                Style = GetStaticResource<Style>("LargeLabelStyle"),
                TextColor = GetStaticResource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(tableNameLabel, 3);
            tableNameLabel.SetBinding(Label.TextProperty, "Table.Name");
            var chooseTableTap = new TapGestureRecognizer();
            chooseTableTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseTableCommand");
            tableNameLabel.GestureRecognizers.Add(chooseTableTap);
            headerGrid.Children.Add(tableNameLabel);

            headerLayout.Children.Add(headerGrid);
            rootGrid.Children.Add(headerLayout);

            // Product list caption
            var captionLayout = new StackLayout { Margin = new Thickness(0, 19, 0, 0) };
            Grid.SetRow(captionLayout, 1);
            var captionLabel = new Label
            {
                Text = "DANH SÁCH SẢN PHẨM",
                Margin = new Thickness(0, 8, 0, 0),
                Style = GetStaticResource<Style>("LargeLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            captionLayout.Children.Add(captionLabel);
            rootGrid.Children.Add(captionLayout);

            // Search and cart
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar
            {
                Placeholder = "Tìm sản phẩm",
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
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "EditCartQuantity");
            var cartLabel = new Label
            {
                Text = IconFont.Cart,
                TextColor = GetStaticResource<Color>("PrimaryColor"),
                Style = GetStaticResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cartBadge.Content = cartLabel;
            searchGrid.Children.Add(cartBadge);

            var addProductsBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addProductsBadge, 2);
            var addProductsLabel = new Label
            {
                Text = IconFont.Plus,
                TextColor = GetStaticResource<Color>("PrimaryColor"),
                Style = GetStaticResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var addProductsTap = new TapGestureRecognizer();
            addProductsTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCartProductsCommand");
            addProductsLabel.GestureRecognizers.Add(addProductsTap);
            addProductsBadge.Content = addProductsLabel;
            searchGrid.Children.Add(addProductsBadge);

            rootGrid.Children.Add(searchGrid);

            // Products
            var productsGrid = new Grid();
            Grid.SetRow(productsGrid, 3);
            productsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            productsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true
            };
            Grid.SetRow(ItemsListView, 0);
            ItemsListView.SetBinding(ListView.ItemsSourceProperty, "Products");
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);
            var itemTemplateLoader = new ProductItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ItemsListView, productsGrid, rootGrid, this };
            ItemsListView.ItemTemplate = itemTemplate;
            productsGrid.Children.Add(ItemsListView);

            var productsFooterGrid = new Grid();
            Grid.SetRow(productsFooterGrid, 1);
            productsFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsGrid.Children.Add(productsFooterGrid);

            rootGrid.Children.Add(productsGrid);

            // Footer: total and close
            var footerGrid = new Grid { Margin = new Thickness(3) };
            Grid.SetRow(footerGrid, 4);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var customerFrame = new Frame
            {
                Style = GetStaticResource<Style>("FrameCardViewStyle2"),
                IsVisible = false
            };
            Grid.SetColumn(customerFrame, 0);
            var frameCustomerTap = new TapGestureRecognizer();
            frameCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCustomerCommand");
            customerFrame.GestureRecognizers.Add(frameCustomerTap);

            var customerCardLayout = new StackLayout
            {
                Style = GetStaticResource<Style>("itemsCardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var customerCardIconLabel = new Label
            {
                Text = IconFont.Account,
                Style = GetStaticResource<Style>("IconLabel"),
                VerticalOptions = LayoutOptions.Center
            };
            customerCardLayout.Children.Add(customerCardIconLabel);
            var customerCardNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start
            };
            customerCardNameLabel.SetBinding(Label.TextProperty, "Customer.Name");
            customerCardLayout.Children.Add(customerCardNameLabel);
            customerFrame.Content = customerCardLayout;
            footerGrid.Children.Add(customerFrame);

            var totalAmountEntry = new SEntry
            {
                Placeholder = "Tổng tiền hàng",
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = GetStaticResource<Style>("SmallEntryStyle")
            };
            Grid.SetColumn(totalAmountEntry, 1);
            totalAmountEntry.SetBinding(Entry.TextProperty, "TotalAmount");
            footerGrid.Children.Add(totalAmountEntry);

            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = GetStaticResource<Style>("IconButtonRed28"),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeButton, 3);
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            footerGrid.Children.Add(closeButton);

            rootGrid.Children.Add(footerGrid);

            Content = rootGrid;
        }
    }
}
