/*
 * Builds the page's view tree in code: a five-row grid holding a header with the cart badge, a
 * caption, a search bar with an add button, the product list and a footer. Every control binds to
 * the page's BindingContext.
 */
using Corcav.Behaviors;
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Models;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderViewView : ContentPage
    {
        private SearchBar txtSearchBar;
        private ListView ItemsListView;

        private static T FindResource<T>(string key)
        {
            // A missing key or a value of another type makes this throw.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Chi tiết đơn đặt hàng";

            var appearing = new EventToCommand();
            appearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(mainGrid, 0);

            // Header with the page title and the cart badge
            var header = new StackLayout
            {
                BackgroundColor = FindResource<Color>("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var headerGrid = new Grid
            {
                Margin = new Thickness(8),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var shoppingIcon = new Label();
            Grid.SetColumn(shoppingIcon, 0);
            shoppingIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Shopping));
            shoppingIcon.TextColor = FindResource<Color>("SecondaryTextColor");
            shoppingIcon.Style = FindResource<Style>("IconLabel19");
            shoppingIcon.HorizontalOptions = LayoutOptions.Start;
            shoppingIcon.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(shoppingIcon);

            var titleLabel = new Label
            {
                Text = "XEM LẠI ĐƠN HÀNG",
                Style = FindResource<Style>("LargeLabelStyle"),
                TextColor = FindResource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartBadge, 3);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("EditCartQuantity"));
            cartBadge.Content = new Image
            {
                Source = "shopcart.png",
                HeightRequest = 39,
                WidthRequest = 39
            };
            headerGrid.Children.Add(cartBadge);

            header.Children.Add(headerGrid);
            mainGrid.Children.Add(header);

            // Product list caption
            var captionLayout = new StackLayout
            {
                Margin = new Thickness(0, 19, 0, 0)
            };
            Grid.SetRow(captionLayout, 1);
            captionLayout.Children.Add(new Label
            {
                Text = "DANH SÁCH SẢN PHẨM",
                Margin = new Thickness(0, 8, 0, 0),
                Style = FindResource<Style>("LargeLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });
            mainGrid.Children.Add(captionLayout);

            // Search bar and add-to-cart button
            var searchGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) }
                }
            };
            Grid.SetRow(searchGrid, 2);

            txtSearchBar = new SearchBar
            {
                StyleId = "txtSearchBar",
                Placeholder = "Tên sản phẩm",
                FontSize = 13
            };
            Grid.SetColumn(txtSearchBar, 0);
            searchGrid.Children.Add(txtSearchBar);

            var addProductsButton = new Button
            {
                Text = IconFont.Plus,
                Style = FindResource<Style>("IconButtonRed28")
            };
            Grid.SetColumn(addProductsButton, 1);
            addProductsButton.SetBinding(Button.CommandProperty, new Binding("AddCartProductsCommand"));
            searchGrid.Children.Add(addProductsButton);

            mainGrid.Children.Add(searchGrid);

            // Product list
            var listGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(listGrid, 3);

            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ItemsListView",
                HasUnevenRows = true
            };
            Grid.SetRow(ItemsListView, 0);
            ItemsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("Products"));
            ItemsListView.ItemTemplate = new DataTemplate(new ProductTemplateLoader { root = this }.LoadDataTemplate);
            listGrid.Children.Add(ItemsListView);

            var listFooterGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(listFooterGrid, 1);
            listGrid.Children.Add(listFooterGrid);

            mainGrid.Children.Add(listGrid);

            // Footer with customer, total amount and close button
            var footerGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(footerGrid, 4);

            var customerFrame = new Frame
            {
                Style = FindResource<Style>("FrameCardViewStyle2"),
                IsVisible = false
            };
            Grid.SetColumn(customerFrame, 0);
            var customerTap = new TapGestureRecognizer();
            customerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCustomerCommand"));
            customerFrame.GestureRecognizers.Add(customerTap);

            var customerLayout = new StackLayout
            {
                Style = FindResource<Style>("itemsCardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var accountIcon = new Label();
            accountIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
            accountIcon.Style = FindResource<Style>("IconLabel");
            accountIcon.VerticalOptions = LayoutOptions.Center;
            customerLayout.Children.Add(accountIcon);

            var customerName = new Label
            {
                HorizontalOptions = LayoutOptions.Start
            };
            customerName.SetBinding(Label.TextProperty, new Binding("Customer.Name"));
            customerLayout.Children.Add(customerName);

            customerFrame.Content = customerLayout;
            footerGrid.Children.Add(customerFrame);

            var totalAmountEntry = new SEntry
            {
                Placeholder = "Tổng tiền hàng"
            };
            Grid.SetColumn(totalAmountEntry, 1);
            totalAmountEntry.SetBinding(Entry.TextProperty, new Binding("TotalAmount"));
            totalAmountEntry.FontAttributes = FontAttributes.Bold;
            totalAmountEntry.VerticalOptions = LayoutOptions.Center;
            totalAmountEntry.VerticalTextAlignment = TextAlignment.Center;
            totalAmountEntry.HorizontalTextAlignment = TextAlignment.Center;
            totalAmountEntry.Style = FindResource<Style>("SmallEntryStyle");
            footerGrid.Children.Add(totalAmountEntry);

            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = FindResource<Style>("IconButtonRed28"),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeButton, 3);
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            footerGrid.Children.Add(closeButton);

            mainGrid.Children.Add(footerGrid);

            Content = mainGrid;
        }

        /// <summary>
        /// The item-template loader the page names: each call builds one order line from
        /// CreateProductTemplate (.ProductTemplate.cs).
        /// </summary>
        private sealed class ProductTemplateLoader
        {
            internal sShop_Client_SaleOrderViewView root;

            /// <summary>
            /// Needs root set first; each row gets new content from the page's product template.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateProductTemplate().CreateContent();
        }
    }
}
