/*
 * Builds the page's layout in code: a header, a bound customer name, a refreshable product list
 * and a toolbar of command icons, reloading data on appearing and on pull-to-refresh.
 */
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderEditView : ContentPage
    {
        private Grid grdAll;
        private Frame stkStandard;
        private CollectionView ItemsListView;

        private static T GetResource<T>(string key)
        {
            // The cast throws if the stored resource is not a T.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Đặt hàng";

            var loadOnAppearing = new Corcav.Behaviors.EventToCommand();
            loadOnAppearing.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, "LoadEditDataCommand");
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid { StyleId = "grdAll" };
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header
            var header = new StackLayout { BackgroundColor = GetResource<Color>("PrimaryColor") };
            Grid.SetRow(header, 0);
            header.Children.Add(new Label
            {
                Text = "Chỉnh sửa đơn hàng",
                Margin = new Thickness(9),
                Style = GetResource<Style>("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            grdAll.Children.Add(header);

            // Customer information
            var customerSection = new Grid();
            Grid.SetRow(customerSection, 1);
            customerSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            customerSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var customerTitle = new StackLayout { Margin = new Thickness(3) };
            Grid.SetRow(customerTitle, 0);
            var customerTitleLabel = new Label
            {
                Text = "Thông tin khách hàng",
                Style = GetResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(customerTitleLabel, 0);
            customerTitle.Children.Add(customerTitleLabel);
            customerSection.Children.Add(customerTitle);

            var customerCardHost = new Grid();
            Grid.SetRow(customerCardHost, 1);
            customerCardHost.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            customerCardHost.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            stkStandard = new Frame { StyleId = "stkStandard", Style = GetResource<Style>("FrameCardViewStyle") };
            Grid.SetColumn(stkStandard, 0);

            var customerCard = new Grid();
            customerCard.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            customerCard.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var customerInfo = new StackLayout();
            Grid.SetColumn(customerInfo, 0);
            var customerNameRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var customerName = new Label
            {
                Style = GetResource<Style>("MediumBlackLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            customerName.SetBinding(Label.TextProperty, "Customer.Name");
            customerNameRow.Children.Add(customerName);
            customerInfo.Children.Add(customerNameRow);
            customerCard.Children.Add(customerInfo);
            stkStandard.Content = customerCard;
            customerCardHost.Children.Add(stkStandard);
            customerSection.Children.Add(customerCardHost);
            grdAll.Children.Add(customerSection);

            // Product list title
            var productsHeader = new Grid { Margin = new Thickness(3) };
            Grid.SetRow(productsHeader, 2);
            productsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            productsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var productsTitle = new Label
            {
                Text = "Danh sách sản phẩm",
                Style = GetResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(productsTitle, 0);
            productsHeader.Children.Add(productsTitle);
            grdAll.Children.Add(productsHeader);

            // Product list
            var productsSection = new Grid();
            Grid.SetRow(productsSection, 4);
            productsSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            productsSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 0);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadEditDataCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView { StyleId = "ItemsListView" };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "DetailItems");
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            ItemsListView.ItemTemplate = new DataTemplate(LoadDetailItemTemplate);
            refreshView.Content = ItemsListView;
            productsSection.Children.Add(refreshView);

            var productsFooter = new Grid();
            Grid.SetRow(productsFooter, 1);
            productsFooter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsFooter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsFooter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            productsSection.Children.Add(productsFooter);
            grdAll.Children.Add(productsSection);

            // Toolbar
            var toolbar = new Grid { Margin = new Thickness(3) };
            Grid.SetRow(toolbar, 5);
            toolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            toolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            toolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            toolbar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var menuIcon = new Label
            {
                TextColor = GetResource<Color>("PrimaryTextColor"),
                Style = GetResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(menuIcon, 0);
            menuIcon.SetBinding(Label.TextProperty, new Binding { Source = Favorite.IconFont.Menu });
            var chooseActionTap = new TapGestureRecognizer();
            chooseActionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseActionCommand");
            menuIcon.GestureRecognizers.Add(chooseActionTap);
            toolbar.Children.Add(menuIcon);

            var addIcon = new Label
            {
                Margin = new Thickness(3),
                TextColor = GetResource<Color>("PrimaryColor"),
                Style = GetResource<Style>("IconLabel28"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(addIcon, 3);
            addIcon.SetBinding(Label.TextProperty, new Binding { Source = Favorite.IconFont.Plus });
            var addProductTap = new TapGestureRecognizer();
            addProductTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductCommand");
            addIcon.GestureRecognizers.Add(addProductTap);
            toolbar.Children.Add(addIcon);
            grdAll.Children.Add(toolbar);

            Content = grdAll;
        }
    }
}
