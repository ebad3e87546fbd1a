/*
 * Builds a product-picking page in code: a header with a cart badge, a search bar, a
 * pull-to-refresh product list and a footer, each wired to view-model commands and properties by
 * binding name.
 */
namespace sApp.Views
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using sApp.Models;
    using sApp.Favorite;
    using Xamarin.Essentials;
    using Corcav.Behaviors;
    using Syncfusion.XForms.BadgeView;

    public partial class JalmeBex_Client_ProductChooseView : ContentPage
    {
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application's resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Chọn sản phẩm";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadProductInStockCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            // Header
            var headerTitle = new Label
            {
                Text = "Chọn sản phẩm",
                Style = (Style)FindResource("LargeLabelStyle"),
                TextColor = (Color)FindResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(headerTitle, 1);

            var cartIcon = new Label
            {
                TextColor = (Color)FindResource("SecondaryTextColor"),
                Style = (Style)FindResource("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cartIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = cartIcon
            };
            Grid.SetColumn(cartBadge, 3);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "AddCartQuantity");
            var cartTap = new TapGestureRecognizer();
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, "GotoCartCommand");
            cartBadge.GestureRecognizers.Add(cartTap);

            var headerGrid = new Grid { Margin = new Thickness(9) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.Children.Add(headerTitle);
            headerGrid.Children.Add(cartBadge);

            var header = new StackLayout { BackgroundColor = (Color)FindResource("PrimaryColor") };
            header.Children.Add(headerGrid);
            Grid.SetRow(header, 0);

            // Search
            txtSearchBar = new SearchBar
            {
                Style = (Style)FindResource("MediumGrayLabelStyle"),
                Placeholder = "Tìm sản phẩm",
                Margin = new Thickness(9)
            };
            Grid.SetRow(txtSearchBar, 1);
            txtSearchBar.SetBinding(SearchBar.TextProperty, "SearchText");

            // Product list
            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(new ProductItemTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate)
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);

            var refreshView = new RefreshView { Content = ItemsListView };
            Grid.SetRow(refreshView, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadProductInStockCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            // Footer
            var closeIcon = new Label
            {
                Text = IconFont.Close,
                Style = (Style)FindResource("IconLabelCloseB"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeIcon, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeIcon.GestureRecognizers.Add(closeTap);

            var saveIcon = new Label
            {
                Style = (Style)FindResource("IconLabel19"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            saveIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ContentSave));

            var chooseText = new Label
            {
                Text = "Chọn",
                Style = (Style)FindResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var chooseStack = new StackLayout
            {
                Style = (Style)FindResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            chooseStack.Children.Add(saveIcon);
            chooseStack.Children.Add(chooseText);

            var chooseFrame = new Frame
            {
                Style = (Style)FindResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center,
                Content = chooseStack
            };
            Grid.SetColumn(chooseFrame, 3);
            var chooseTap = new TapGestureRecognizer();
            chooseTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseProductCommand");
            chooseFrame.GestureRecognizers.Add(chooseTap);

            var footer = new Grid();
            Grid.SetRow(footer, 3);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.Children.Add(closeIcon);
            footer.Children.Add(chooseFrame);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.Children.Add(header);
            grdAll.Children.Add(txtSearchBar);
            grdAll.Children.Add(refreshView);
            grdAll.Children.Add(footer);

            Content = grdAll;
        }
    }
}
