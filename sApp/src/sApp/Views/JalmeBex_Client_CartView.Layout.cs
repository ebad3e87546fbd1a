/*
 * Builds the cart page in code. It binds a new return-order view model, runs InitOrderCommand on
 * Appearing and on pull-to-refresh, and stacks header, search, cart list and footer rows.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.ViewModels;
using Syncfusion.XForms.BadgeView;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_Client_CartView : ContentPage
    {
        private JalmeBex_Client_ReturnOrderViewModel returnOrderVM;
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            returnOrderVM = new JalmeBex_Client_ReturnOrderViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Đặt hàng";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("PicSizeOnPlatForm", new OnPlatform<double> { Android = 139d, iOS = 139d });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 68d, Tablet = 139d });
            Resources.Add("PicSizeOnDevice", new OnIdiom<double> { Phone = 79d, Tablet = 79d });
            Resources.Add("PicSizeOnDeviceProduct", new OnIdiom<double> { Phone = 539d, Tablet = 678d });

            BindingContext = returnOrderVM;

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "InitOrderCommand");
            SetValue(Interaction.BehaviorsProperty, new BehaviorCollection { appearingCommand });

            grdAll = new Grid
            {
                IsVisible = true,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Header
            var headerLayout = new StackLayout
            {
                BackgroundColor = FromResources<Color>("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid
            {
                Margin = new Thickness(9d, 9d, 9d, 0d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var shoppingIcon = new Label
            {
                TextColor = FromResources<Color>("SecondaryTextColor"),
                Style = FromResources<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(shoppingIcon, 0);
            shoppingIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Shopping));
            headerGrid.Children.Add(shoppingIcon);

            var titleLabel = new Label
            {
                Text = "Giỏ hàng",
                Style = FromResources<Style>("LargeLabelStyle"),
                TextColor = FromResources<Color>("SecondaryTextColor"),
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
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "AddCartQuantity");

            var cartIcon = new Label
            {
                TextColor = FromResources<Color>("SecondaryTextColor"),
                Style = FromResources<Style>("IconLabel24"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cartIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            cartBadge.Content = cartIcon;
            headerGrid.Children.Add(cartBadge);

            headerLayout.Children.Add(headerGrid);
            grdAll.Children.Add(headerLayout);

            // Search
            var searchFrame = new Frame
            {
                Style = FromResources<Style>("FrameCardViewStyleNoColor")
            };
            Grid.SetRow(searchFrame, 2);

            var searchGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            txtSearchBar = new SearchBar
            {
                Style = FromResources<Style>("MediumGrayLabelStyle"),
                Placeholder = "Tìm sản phẩm"
            };
            Grid.SetRow(txtSearchBar, 0);
            txtSearchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            searchGrid.Children.Add(txtSearchBar);

            var addProductIcon = new Label
            {
                Margin = new Thickness(0d, 0d, 9d, 0d),
                TextColor = FromResources<Color>("PrimaryColor"),
                Style = FromResources<Style>("IconLabel39"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addProductIcon, 1);
            addProductIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            var addProductTap = new TapGestureRecognizer();
            addProductTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductCommand");
            addProductIcon.GestureRecognizers.Add(addProductTap);
            searchGrid.Children.Add(addProductIcon);

            searchFrame.Content = searchGrid;
            grdAll.Children.Add(searchFrame);

            // Cart items
            var itemsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(itemsGrid, 3);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 0);
            refreshView.SetBinding(RefreshView.CommandProperty, "InitOrderCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(new CartItemTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "CartProducts");
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);

            refreshView.Content = ItemsListView;
            itemsGrid.Children.Add(refreshView);

            var itemsFooterGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(itemsFooterGrid, 1);
            itemsGrid.Children.Add(itemsFooterGrid);

            grdAll.Children.Add(itemsGrid);

            // Footer
            var footerGrid = new Grid
            {
                Margin = new Thickness(3d, 3d, 3d, 9d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(footerGrid, 4);

            var menuIcon = new Label
            {
                TextColor = FromResources<Color>("PrimaryTextColor"),
                Style = FromResources<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(menuIcon, 0);
            menuIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Menu));
            var chooseActionTap = new TapGestureRecognizer();
            chooseActionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseActionCommand");
            menuIcon.GestureRecognizers.Add(chooseActionTap);
            footerGrid.Children.Add(menuIcon);

            var tableButton = new Button
            {
                Style = FromResources<Style>("ScaleCircleButtonStyle"),
                Margin = new Thickness(9d),
                IsVisible = false
            };
            Grid.SetColumn(tableButton, 2);
            tableButton.SetBinding(Button.TextProperty, "Table.Name");
            tableButton.SetBinding(Button.CommandProperty, "ChooseTableCommand");
            footerGrid.Children.Add(tableButton);

            grdAll.Children.Add(footerGrid);

            Content = grdAll;
        }

        private static T FromResources<T>(string key)
        {
            // Reads application-level resources only, not the page's own; a resource of another
            // type makes the cast throw.
            return (T)Application.Current.Resources[key];
        }
    }
}
