/*
 * Builds the order page in code as a five-row grid: customer card, product header with cart-count
 * badge, search bar, cart item list and action bar. Controls bind to view-model properties and
 * commands by name, and InitOrderCommand runs on the page's Appearing event.
 */
using sApp.Favorite;
using sApp.Service;
using sApp.ViewModels;
using Xamarin.Essentials;
using sApp.Models;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Syncfusion.SfDataGrid.XForms;


using Syncfusion.SfDataGrid.XForms.Exporting;
using Syncfusion.XlsIO;
using Syncfusion.XForms.BadgeView;

using Corcav.Behaviors;




namespace sApp.Views
{
    /// <summary>
    /// Page to create a return order for a customer.
    /// </summary>
    public partial class sStore_ReturnOrderView : ContentPage
    {
        private Grid grdAll;
        private Frame stkStandard;
        private SearchBar txtSearchBar;
        private ListView ItemsListView;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Đặt hàng";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "InitOrderCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Customer information
            var customerGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(customerGrid, 0);

            var customerHeader = new StackLayout { Margin = new Thickness(0, 3, 0, 0) };
            Grid.SetRow(customerHeader, 0);
            var customerTitleLabel = new Label
            {
                Text = "Thông tin khách hàng",
                Margin = new Thickness(3),
                Style = GetResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(customerTitleLabel, 0);
            customerHeader.Children.Add(customerTitleLabel);
            customerGrid.Children.Add(customerHeader);

            var customerCardGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(customerCardGrid, 1);

            stkStandard = new Frame { Style = GetResource<Style>("FrameCardViewStyle") };
            Grid.SetColumn(stkStandard, 1);

            var customerContentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var customerDetails = new StackLayout();
            Grid.SetColumn(customerDetails, 0);

            var nameRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var nameIconLabel = new Label
            {
                Style = GetResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            nameIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
            nameRow.Children.Add(nameIconLabel);
            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "Customer.Name");
            nameRow.Children.Add(nameLabel);
            customerDetails.Children.Add(nameRow);

            var phoneRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var phoneIconLabel = new Label
            {
                Style = GetResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            phoneIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Phone));
            phoneRow.Children.Add(phoneIconLabel);
            var phoneLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            phoneLabel.SetBinding(Label.TextProperty, "Customer.Phone");
            phoneRow.Children.Add(phoneLabel);
            customerDetails.Children.Add(phoneRow);
            customerContentGrid.Children.Add(customerDetails);

            var addCustomerLabel = new Label
            {
                Margin = new Thickness(0, 0, 9, 0),
                TextColor = GetResource<Color>("PrimaryColor"),
                Style = GetResource<Style>("IconLabel39"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addCustomerLabel, 1);
            addCustomerLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            var addCustomerTap = new TapGestureRecognizer();
            addCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCustomerCommand");
            addCustomerLabel.GestureRecognizers.Add(addCustomerTap);
            customerContentGrid.Children.Add(addCustomerLabel);

            stkStandard.Content = customerContentGrid;
            customerCardGrid.Children.Add(stkStandard);
            customerGrid.Children.Add(customerCardGrid);
            grdAll.Children.Add(customerGrid);

            // Product list header with cart badge
            var productHeader = new StackLayout
            {
                Margin = new Thickness(0, 3, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(productHeader, 1);
            var productTitleLabel = new Label
            {
                Text = "Danh sách sản phẩm",
                Margin = new Thickness(3),
                Style = GetResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            productHeader.Children.Add(productTitleLabel);

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "AddCartQuantity");
            var cartIconLabel = new Label
            {
                TextColor = GetResource<Color>("PrimaryColor"),
                Style = GetResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            cartIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            cartBadge.Content = cartIconLabel;
            productHeader.Children.Add(cartBadge);
            grdAll.Children.Add(productHeader);

            // Product search
            var searchFrame = new Frame { Style = GetResource<Style>("FrameCardViewStyleNoColor") };
            Grid.SetRow(searchFrame, 2);
            var searchGrid = new Grid();
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar
            {
                Placeholder = "Tìm sản phẩm",
                FontSize = 13
            };
            Grid.SetColumn(txtSearchBar, 0);
            searchGrid.Children.Add(txtSearchBar);

            var addProductLabel = new Label
            {
                Margin = new Thickness(0, 0, 9, 0),
                TextColor = GetResource<Color>("PrimaryColor"),
                Style = GetResource<Style>("IconLabel39"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addProductLabel, 1);
            addProductLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            var addProductTap = new TapGestureRecognizer();
            addProductTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductCommand");
            addProductLabel.GestureRecognizers.Add(addProductTap);
            searchGrid.Children.Add(addProductLabel);

            searchFrame.Content = searchGrid;
            grdAll.Children.Add(searchFrame);

            // Cart products
            var cartGrid = new Grid();
            Grid.SetRow(cartGrid, 3);
            cartGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cartGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement) { HasUnevenRows = true };
            Grid.SetRow(ItemsListView, 0);
            ItemsListView.SetBinding(ListView.ItemsSourceProperty, "CartProducts");
            var itemTemplateLoader = new ItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ItemsListView, cartGrid, grdAll, this };
            ItemsListView.ItemTemplate = itemTemplate;
            cartGrid.Children.Add(ItemsListView);

            var cartFooterGrid = new Grid();
            Grid.SetRow(cartFooterGrid, 1);
            cartFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cartFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cartFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cartGrid.Children.Add(cartFooterGrid);
            grdAll.Children.Add(cartGrid);

            // Actions
            var actionGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(3, 3, 3, 9)
            };
            Grid.SetRow(actionGrid, 4);
            var menuLabel = new Label
            {
                TextColor = GetResource<Color>("PrimaryTextColor"),
                Style = GetResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(menuLabel, 0);
            menuLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Menu));
            var menuTap = new TapGestureRecognizer();
            menuTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseActionCommand");
            menuLabel.GestureRecognizers.Add(menuTap);
            actionGrid.Children.Add(menuLabel);
            grdAll.Children.Add(actionGrid);

            Content = grdAll;
        }

        private T GetResource<T>(string key)
        {
            object value;
            // Page-level resources win; otherwise the application dictionary is used, where a
            // missing key throws.
            if (Resources.TryGetValue(key, out value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private class ItemTemplateLoader
        {
            public sStore_ReturnOrderView root;
            public object[] parentValues;

            /// <summary>
            /// Each list row's cell comes from the page's CreateOrderItemCell.
            /// </summary>
            public object LoadDataTemplate() => root.CreateOrderItemCell();
        }
    }
}
