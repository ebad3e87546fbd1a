/*
 * Builds the client dashboard page entirely in code and binds everything to one view model. The
 * page has a header with the store name and a cart badge, followed by three collapsible product
 * sections. Each section gets a tappable header from CreateSectionHeader and a sideways-scrolling
 * list from CreateProductList. A section's visibility follows the view model's IsAExpanded,
 * IsBExpanded or IsCExpanded flag. All styles, colours and sizes come through FindStaticResource,
 * which checks the page's own resources before the application's.
 */
using System;
using System.Collections.Generic;

using Corcav.Behaviors;
using Rg.Plugins.Popup.Services;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Syncfusion.XForms.BadgeView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_DashboardView : ContentPage
    {
        /// <summary>
        /// Created once in InitializeComponent and set as the page BindingContext, so every binding
        /// path on the page resolves against this instance.
        /// </summary>
        private JalmeBex_Client_DashboardViewModel clientDashboarVM;
        /// <summary>
        /// Each list is assigned once from CreateProductList, so all three start bound to Products;
        /// the top-sale list is then rebound to TopSales.
        /// </summary>
        private CollectionView DiscountListView;
        private CollectionView TopSaleListView;
        private CollectionView AllProductListView;

        /// <summary>
        /// Calls the page's own InitializeComponent, which creates all content, resources and the
        /// Appearing behavior, so nothing shows or loads until it has run.
        /// </summary>
        public JalmeBex_Client_DashboardView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole page in code. BindingContext is set before the Appearing behavior binds
        /// LoadDataCommand, so the command resolves against the view model. Data therefore reloads
        /// on every appearance.
        /// </summary>
        private void InitializeComponent()
        {
            clientDashboarVM = new JalmeBex_Client_DashboardViewModel();

            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            Title = "Dashboard";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("PicSizeOnPlatForm", new OnPlatform<double> { Android = 139d, iOS = 139d });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 68d, Tablet = 86d });
            Resources.Add("PicSizeOnDevice", new OnIdiom<double> { Phone = 139d, Tablet = 300d });
            Resources.Add("PicSizeOnDeviceProductDiscount", new OnIdiom<double> { Phone = 350d, Tablet = 678d });
            Resources.Add("PicSizeOnDeviceProduct", new OnIdiom<double> { Phone = 300d, Tablet = 678d });

            BindingContext = clientDashboarVM;

            var loadDataOnAppearing = new EventToCommand();
            loadDataOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadDataOnAppearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(loadDataOnAppearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid
            {
                BackgroundColor = (Color)FindStaticResource("PrimaryColor"),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Header: store icon, store name and cart badge
            var headerStack = new StackLayout
            {
                BackgroundColor = (Color)FindStaticResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerStack, 0);

            var headerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var storeIconLabel = new Label
            {
                TextColor = (Color)FindStaticResource("SecondaryTextColor"),
                Style = (Style)FindStaticResource("IconLabel28"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            storeIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Office));
            Grid.SetColumn(storeIconLabel, 0);
            headerGrid.Children.Add(storeIconLabel);

            var storeNameLabel = new Label
            {
                Style = (Style)FindStaticResource("LargeLabelStyle2"),
                TextColor = (Color)FindStaticResource("SecondaryTextColor"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            storeNameLabel.SetBinding(Label.TextProperty, new Binding("Store.Name"));
            Grid.SetColumn(storeNameLabel, 1);
            headerGrid.Children.Add(storeNameLabel);

            var cartBadge = new SfBadgeView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(cartBadge, 3);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("CartAddQuantity"));
            var gotoCartTap = new TapGestureRecognizer();
            gotoCartTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GotoCartCommand"));
            cartBadge.GestureRecognizers.Add(gotoCartTap);

            var cartIconLabel = new Label
            {
                TextColor = (Color)FindStaticResource("SecondaryTextColor"),
                Style = (Style)FindStaticResource("IconLabel24"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3.9)
            };
            cartIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            cartBadge.SetValue(ContentView.ContentProperty, cartIconLabel);
            headerGrid.Children.Add(cartBadge);

            headerStack.Children.Add(headerGrid);
            rootGrid.Children.Add(headerStack);

            // Body: collapsible product sections
            var bodyLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.FromHex("#E5E5E5")
            };
            Grid.SetRow(bodyLayout, 1);

            var bodyScroll = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(bodyScroll, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(bodyScroll, AbsoluteLayoutFlags.SizeProportional);

            var sectionsStack = new StackLayout();

            sectionsStack.Children.Add(CreateSectionHeader(IconFont.PriorityHigh, "Sản phẩm khuyến mãi", "AExpandCommand", "IsAExpandedIcon"));

            var discountSection = new StackLayout
            {
                HeightRequest = (OnIdiom<double>)FindStaticResource("PicSizeOnDeviceProductDiscount"),
                BackgroundColor = Color.White
            };
            Grid.SetRow(discountSection, 1);
            discountSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAExpanded"));
            DiscountListView = CreateProductList(new DataTemplate(LoadDiscountItemTemplate));
            var discountRefresh = new RefreshView { Content = DiscountListView };
            discountSection.Children.Add(discountRefresh);
            sectionsStack.Children.Add(discountSection);

            sectionsStack.Children.Add(CreateSectionHeader(IconFont.BorderTop, "Sản phẩm bán chạy", "BExpandCommand", "IsBExpandedIcon"));

            var topSaleSection = new StackLayout
            {
                HeightRequest = (OnIdiom<double>)FindStaticResource("PicSizeOnDeviceProduct")
            };
            Grid.SetRow(topSaleSection, 3);
            topSaleSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBExpanded"));
            TopSaleListView = CreateProductList(new DataTemplate(LoadTopSaleItemTemplate));
            TopSaleListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("TopSales"));
            topSaleSection.Children.Add(TopSaleListView);
            sectionsStack.Children.Add(topSaleSection);

            sectionsStack.Children.Add(CreateSectionHeader(IconFont.BorderAll, "Tất cả sản phẩm", "CExpandCommand", "IsCExpandedIcon"));

            var allProductSection = new StackLayout
            {
                HeightRequest = (OnIdiom<double>)FindStaticResource("PicSizeOnDeviceProduct")
            };
            Grid.SetRow(allProductSection, 3);
            allProductSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCExpanded"));
            AllProductListView = CreateProductList(new DataTemplate(LoadAllProductItemTemplate));
            allProductSection.Children.Add(AllProductListView);
            sectionsStack.Children.Add(allProductSection);

            bodyScroll.Content = sectionsStack;
            bodyLayout.Children.Add(bodyScroll);
            rootGrid.Children.Add(bodyLayout);

            Content = rootGrid;
        }

        /// <summary>
        /// Both paths resolve against the page's BindingContext because the header sets none of its
        /// own; for the discount section they are AExpandCommand and IsAExpandedIcon.
        /// </summary>
        private Grid CreateSectionHeader(string icon, string title, string expandCommandPath, string expandedIconPath)
        {
            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(3d, 9d, 0d, 0d)
            };
            Grid.SetRow(header, 0);

            // The tap is on the whole header grid, so tapping the icon, title or arrow all run the
            // section's expand command.
            var expandTap = new TapGestureRecognizer();
            expandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(expandCommandPath));
            header.GestureRecognizers.Add(expandTap);

            var iconLabel = new Label
            {
                Style = (Style)FindStaticResource("IconLabel28"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding to a fixed source string just shows the given icon glyph; it never changes
            // with the view model.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            Grid.SetColumn(iconLabel, 0);
            header.Children.Add(iconLabel);

            var titleLabel = new Label
            {
                Text = title,
                Style = (Style)FindStaticResource("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            header.Children.Add(titleLabel);

            var expandedIconLabel = new Label
            {
                Style = (Style)FindStaticResource("IconLabel19"),
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(9d)
            };
            // The arrow glyph comes from the view model, so it follows the section's expanded
            // state.
            expandedIconLabel.SetBinding(Label.TextProperty, new Binding(expandedIconPath));
            Grid.SetColumn(expandedIconLabel, 2);
            header.Children.Add(expandedIconLabel);

            return header;
        }

        /// <summary>
        /// With horizontal orientation, Span = 2 gives two rows that scroll sideways. Height comes
        /// from the section's HeightRequest, not from the list.
        /// </summary>
        private CollectionView CreateProductList(DataTemplate itemTemplate)
        {
            var productList = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 2 },
                ItemTemplate = itemTemplate
            };
            // This gives every list the same default source, and a caller can replace it
            // afterwards, as the top-sale list does.
            productList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Products"));
            return productList;
        }

        /// <summary>
        /// Looks up the page's own resources first, then the application's, so a key added in
        /// InitializeComponent wins over an app-wide one. An unknown key throws, and callers cast
        /// the result directly, so a value of the wrong type also fails here.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // This dictionary holds the OnPlatform and OnIdiom sizes added at the start of
            // InitializeComponent, so those keys resolve here before the app-wide lookup.
            if (Resources.TryGetValue(key, out object value))
                return value;
            // If Application.Current is null, the app dictionary is skipped and the lookup falls
            // through to the throw.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A misspelled key therefore fails while the page is being constructed, not later when
            // it is drawn.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
