/*
 * Builds the client dashboard page in code: a colored header with an account icon, the bound
 * customer name and a tappable cart badge, above a scrolling grid of three titled,
 * sideways-scrolling item lists. Every value binds by path to the page's BindingContext, and the
 * Appearing event runs LoadCommand. Two helpers build each title row and list row, placed by the
 * row index they are given.
 */
namespace sApp.Views
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Xamarin.Essentials;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms;


    using sApp.Models;
    using XLabs;
    using SkiaSharp;
    using sApp.Favorite;
    using Syncfusion.XForms.BadgeView.Internals;
    using Syncfusion.XForms.BadgeView;
    using Corcav.Behaviors;

    public partial class sShop_Client_DashboardView : ContentPage
    {
        void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "sApp - Dashboard";

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            // Header: account icon, customer name and cart badge
            var accountLabel = new Label
            {
                TextColor = Resource<Color>("SecondaryTextColor"),
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(accountLabel, 0);
            accountLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Account });

            var customerNameLabel = new Label
            {
                Style = Resource<Style>("LargeLabelStyle"),
                TextColor = Resource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(customerNameLabel, 1);
            customerNameLabel.SetBinding(Label.TextProperty, new Binding("CustomerName"));

            var cartLabel = new Label
            {
                TextColor = Resource<Color>("SecondaryTextColor"),
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cartLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Cart });

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartBadge, 3);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("AddCartQuantity"));
            var gotoCart = new TapGestureRecognizer();
            gotoCart.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GotoCartCommand"));
            cartBadge.GestureRecognizers.Add(gotoCart);
            cartBadge.Content = cartLabel;

            var headerGrid = new Grid { Margin = new Thickness(8) };
            Grid.SetColumn(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.Children.Add(accountLabel);
            headerGrid.Children.Add(customerNameLabel);
            headerGrid.Children.Add(cartBadge);

            var headerBar = new StackLayout
            {
                BackgroundColor = Resource<Color>("PrimaryColor"),
                HeightRequest = 68
            };
            headerBar.Children.Add(headerGrid);

            // Content: promoted products, best sellers and nearby stores
            ItemsListView = new CollectionView { StyleId = "ItemsListView" };
            ItemsListView2 = new CollectionView { StyleId = "ItemsListView2" };
            ItemsListView68 = new CollectionView { StyleId = "ItemsListView68" };

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(340) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(300) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            contentGrid.Children.Add(CreateSectionHeader(0, "SẢN PHẨM KHUYẾN MÃI", "discount.png", new Thickness(0)));
            contentGrid.Children.Add(CreateItemsSection(1, ItemsListView, "ItemProducts", 2, LoadPromotionItemTemplate));
            contentGrid.Children.Add(CreateSectionHeader(2, "SẢN PHẨM BÁN CHẠY", "money.png", new Thickness(3)));
            contentGrid.Children.Add(CreateItemsSection(3, ItemsListView2, "ItemTopSales", 2, LoadTopSaleItemTemplate));
            contentGrid.Children.Add(CreateSectionHeader(4, "CỬA HÀNG QUANH ĐÂY", "pricetag.png", new Thickness(0)));
            contentGrid.Children.Add(CreateItemsSection(5, ItemsListView68, "Items", 1, LoadNearbyStoreItemTemplate));

            var scrollView = new ScrollView { Content = contentGrid };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(scrollView);

            var root = new StackLayout();
            root.Children.Add(headerBar);
            root.Children.Add(absoluteLayout);
            Content = root;
        }

        Grid CreateSectionHeader(int row, string title, string icon, Thickness titleMargin)
        {
            var titleLabel = new Label
            {
                Text = title,
                Margin = titleMargin,
                Style = Resource<Style>("MediumLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };

            var titleStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(titleStack, 0);
            titleStack.Children.Add(titleLabel);
            titleStack.Children.Add(new Image { Source = icon, HeightRequest = 68, WidthRequest = 68 });

            var moreStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(moreStack, 1);
            moreStack.Children.Add(new Image { Source = "showmore.png", HeightRequest = 68, WidthRequest = 68 });

            // The star column takes the leftover width, which pushes the show-more icon to the
            // right edge.
            var header = new Grid { Margin = new Thickness(0, 19, 0, 0) };
            Grid.SetRow(header, row);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.Children.Add(titleStack);
            header.Children.Add(moreStack);
            return header;
        }

        StackLayout CreateItemsSection(int row, CollectionView itemsView, string itemsPath, int span, Func<object> loadTemplate)
        {
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(itemsPath));
            itemsView.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Span counts rows in a horizontal layout: 2 stacks items two high while scrolling
            // sideways; 1 gives a single row.
            itemsView.ItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Horizontal);
            // The template calls loadTemplate once for each item view it creates.
            itemsView.ItemTemplate = new DataTemplate(loadTemplate);

            var section = new StackLayout();
            Grid.SetRow(section, row);
            section.Children.Add(new RefreshView { Content = itemsView });
            return section;
        }

        static T Resource<T>(string key)
        {
            // The key must exist in the application resources with a matching type, or the lookup
            // or the cast throws.
            return (T)Application.Current.Resources[key];
        }
    }
}
