/*
 * Builds the order page in code, binding controls to view-model commands and data, and runs
 * LoadAddCommand when the page appears.
 */
using Corcav.Behaviors;
using sApp.CustomRenderer;
using sApp.Favorite;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_PurchaseOrderAddView : ContentPage
    {
        /// <summary>
        /// Null until InitializeComponent assigns it at the end of the build.
        /// </summary>
        private SearchBar txtSearchBar;
        private ListView ItemsListView;
        private void InitializeComponent()
        {
            var resources = Application.Current.Resources;

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Tạo đơn hàng";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadAddCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: vendor and cart badge
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)resources["PrimaryColor"]
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid { Margin = new Thickness(8) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var vendorIconLabel = new Label
            {
                TextColor = (Color)resources["SecondaryTextColor"],
                Style = (Style)resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(vendorIconLabel, 0);
            vendorIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
            headerGrid.Children.Add(vendorIconLabel);

            var vendorNameLabel = new Label
            {
                Style = (Style)resources["LargeLabelStyle"],
                TextColor = (Color)resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(vendorNameLabel, 1);
            vendorNameLabel.SetBinding(Label.TextProperty, "Vendor.Name");
            var vendorTap = new TapGestureRecognizer();
            vendorTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddVendorCommand");
            vendorNameLabel.GestureRecognizers.Add(vendorTap);
            headerGrid.Children.Add(vendorNameLabel);

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartBadge, 3);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "AddCartQuantity");
            var cartIconLabel = new Label
            {
                TextColor = (Color)resources["SecondaryTextColor"],
                Style = (Style)resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cartIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            cartBadge.Content = cartIconLabel;
            headerGrid.Children.Add(cartBadge);

            headerLayout.Children.Add(headerGrid);
            rootGrid.Children.Add(headerLayout);

            // Product list title
            var titleLayout = new StackLayout { Margin = new Thickness(0, 19, 0, 0) };
            Grid.SetRow(titleLayout, 1);
            var titleLabel = new Label
            {
                Text = "DANH SÁCH SẢN PHẨM",
                Margin = new Thickness(0, 8, 0, 0),
                Style = (Style)resources["LargeLabelStyle"],
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLayout.Children.Add(titleLabel);
            rootGrid.Children.Add(titleLayout);

            // Search and add product
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var searchBar = new SearchBar
            {
                Placeholder = "Tên sản phẩm",
                FontSize = 13
            };
            Grid.SetColumn(searchBar, 0);
            searchGrid.Children.Add(searchBar);

            var addProductButton = new Button
            {
                Text = IconFont.Plus,
                Style = (Style)resources["IconButtonRed28"]
            };
            Grid.SetColumn(addProductButton, 1);
            addProductButton.SetBinding(Button.CommandProperty, "AddProductCommand");
            searchGrid.Children.Add(addProductButton);
            rootGrid.Children.Add(searchGrid);

            // Cart products
            var listGrid = new Grid();
            Grid.SetRow(listGrid, 3);
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var itemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true
            };
            Grid.SetRow(itemsListView, 0);
            itemsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "CartProducts");
            itemsListView.ItemTemplate = new DataTemplate(LoadOrderItemTemplate);
            listGrid.Children.Add(itemsListView);

            var summaryGrid = new Grid();
            Grid.SetRow(summaryGrid, 1);
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            listGrid.Children.Add(summaryGrid);
            rootGrid.Children.Add(listGrid);

            // Footer: customer, total and order
            var footerGrid = new Grid { Margin = new Thickness(3) };
            Grid.SetRow(footerGrid, 4);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var customerFrame = new Frame
            {
                Style = (Style)resources["FrameCardViewStyle2"],
                IsVisible = false
            };
            Grid.SetColumn(customerFrame, 0);
            var customerTap = new TapGestureRecognizer();
            customerTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCustomerCommand");
            customerFrame.GestureRecognizers.Add(customerTap);

            var customerLayout = new StackLayout
            {
                Style = (Style)resources["itemsCardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var customerIconLabel = new Label
            {
                Style = (Style)resources["IconLabel"],
                VerticalOptions = LayoutOptions.Center
            };
            customerIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
            customerLayout.Children.Add(customerIconLabel);
            var customerNameLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            customerNameLabel.SetBinding(Label.TextProperty, "Customer.Name");
            customerLayout.Children.Add(customerNameLabel);
            customerFrame.Content = customerLayout;
            footerGrid.Children.Add(customerFrame);

            var totalEntry = new SEntry
            {
                Placeholder = "Tổng tiền hàng",
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)resources["SmallEntryStyle"]
            };
            Grid.SetColumn(totalEntry, 1);
            totalEntry.SetBinding(Entry.TextProperty, "TotalAmount");
            footerGrid.Children.Add(totalEntry);

            var saveFrame = new Frame
            {
                Style = (Style)resources["FrameCardViewStyle"]
            };
            Grid.SetColumn(saveFrame, 3);
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveCommand");
            saveFrame.GestureRecognizers.Add(saveTap);

            var saveLayout = new StackLayout
            {
                Style = (Style)resources["itemsCardViewStackLayoutStyle"],
                Orientation = StackOrientation.Horizontal
            };
            var saveIconLabel = new Label
            {
                Style = (Style)resources["IconLabel"],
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

            txtSearchBar = searchBar;
            ItemsListView = itemsListView;

            Content = rootGrid;
        }
    }
}
