/*
 * Builds the order page in code, stacking a customer and table header, a product search bar with
 * cart badges, the bound cart list and a save footer in five grid rows.
 */
using Corcav.Behaviors;
using sApp.Models;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_Shop_SaleOrderAddView : ContentPage
	{
        private SearchBar txtSearchBar;
        private ListView ItemsListView;
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");

            var CreateToolBar = new Grid
            {
                RowDefinitions =
                {
                 new RowDefinition{ Height =  new GridLength(1, GridUnitType.Auto) },
                 new RowDefinition{ Height =  new GridLength(0, GridUnitType.Star) }, // Title
                 new RowDefinition{ Height =  new GridLength(1, GridUnitType.Auto) },

                 new RowDefinition{ Height =  new GridLength(1, GridUnitType.Star) },  // listview
                 new RowDefinition{ Height =  new GridLength(1, GridUnitType.Auto) },
                },
            };


            #region ToolBar
            //Thông tin chung
            var customerTap = new TapGestureRecognizer();
            customerTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCustomerCommand");
            var customerName = new Label
            {
                Style = (Style)Application.Current.Resources["LargeLabelStyle"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                GestureRecognizers = { customerTap },
            };
            customerName.SetBinding(Label.TextProperty, "Customer.Name");

            var tableTap = new TapGestureRecognizer();
            tableTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseTableCommand");
            var tableName = new Label
            {
                Style = (Style)Application.Current.Resources["LargeLabelStyle"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                GestureRecognizers = { tableTap },
            };
            tableName.SetBinding(Label.TextProperty, "Table.Name");

            var ThongTinChungGrid = new Grid
            {
                Margin = new Thickness(8),
                ColumnDefinitions =
                {
                 new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                 new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                 new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                 new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                },
            };
            ThongTinChungGrid.Children.Add(new Label
            {
                Text = Favorite.IconFont.Account,
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            }, 0, 0);
            ThongTinChungGrid.Children.Add(customerName, 1, 0);
            ThongTinChungGrid.Children.Add(new Label
            {
                Text = Favorite.IconFont.RoomService,
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            }, 2, 0);
            ThongTinChungGrid.Children.Add(tableName, 3, 0);

            var ThongTinChung = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                Children =
                {
                    ThongTinChungGrid,
                }
            };

            #endregion

            Grid.SetRow(ThongTinChung, 0);


            #region ListView

            var stackLayout = new StackLayout
            {
                Margin = new Thickness(0, 19, 0, 0),

                Children =
                {
                    new Label{
                    Text = "DANH SÁCH SẢN PHẨM",
                        Margin = new Thickness(0, 8, 0, 0),
                        Style =  (Style)Application.Current.Resources["LargeLabelStyle"],
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center},
                }
            };
            Grid.SetRow(stackLayout, 1);


            var Nangdahang = new Grid
            {
                ColumnDefinitions =
                                {
                     new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                     new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                     new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                 },
            };

            var nangdahang = new SearchBar
            {
                Placeholder = "Tìm sản phẩm",
                FontSize = 13,
                StyleId = "txtSearchBar",
            };

            txtSearchBar = nangdahang;

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new Label
                {
                    Text = Favorite.IconFont.Cart,
                    TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                    Style = (Style)Application.Current.Resources["IconLabel19"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                },
            };
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "AddCartQuantity");

            var addCartProductsTap = new TapGestureRecognizer();
            addCartProductsTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCartProductsCommand");
            var addBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new Label
                {
                    Text = Favorite.IconFont.Plus,
                    TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                    Style = (Style)Application.Current.Resources["IconLabel28"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    GestureRecognizers = { addCartProductsTap },
                },
            };

            Nangdahang.Children.Add(nangdahang, 0, 0);
            Nangdahang.Children.Add(cartBadge, 1, 0);
            Nangdahang.Children.Add(addBadge, 2, 0);
            Grid.SetRow(Nangdahang, 2);


            //--------------------------DS-ITEM SẢN PHẨM---------------------------------
            var SanPham = new Grid
            {
                RowDefinitions =
                {
                 new RowDefinition{ Height =  new GridLength(1, GridUnitType.Star) }, // listview
                 new RowDefinition{ Height =  new GridLength(1, GridUnitType.Auto) },
                },
            };

            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ItemsListView",
                HasUnevenRows = true,
            };
            ItemsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "CartProducts");
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);

            var cartProductTemplate = new DataTemplate();
            var cartProductTemplateLoader = new CartProductTemplateLoader
            {
                parentValues = new object[] { cartProductTemplate, ItemsListView, SanPham, CreateToolBar, this },
                root = this
            };
            ((IDataTemplate)cartProductTemplate).LoadTemplate = cartProductTemplateLoader.LoadDataTemplate;
            ItemsListView.ItemTemplate = cartProductTemplate;

            SanPham.Children.Add(ItemsListView, 0, 0);
            SanPham.Children.Add(new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            }, 0, 1);
            Grid.SetRow(SanPham, 3);


            //--------------------------ĐẶT HÀNG---------------------------------
            var DatHang = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                },
            };

            var customerCardTap = new TapGestureRecognizer();
            customerCardTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCustomerCommand");
            var customerCardName = new Label { HorizontalOptions = LayoutOptions.Start, };
            customerCardName.SetBinding(Label.TextProperty, "Customer.Name");
            var customerCard = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                IsVisible = false,
                GestureRecognizers = { customerCardTap },
                Content = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["itemsCardViewStackLayoutStyle2"],
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Label
                        {
                            Text = Favorite.IconFont.Account,
                            Style = (Style)Application.Current.Resources["IconLabel"],
                            VerticalOptions = LayoutOptions.Center,
                        },
                        customerCardName,
                    }
                },
            };

            //<!--Tổng tiền hàng-->
            var totalAmount = new sApp.CustomRenderer.SEntry
            {
                Placeholder = "Tổng tiền hàng",
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["SmallEntryStyle"],
            };
            totalAmount.SetBinding(Entry.TextProperty, "TotalAmount");

            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveCommand");
            var saveCard = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle"],
                GestureRecognizers = { saveTap },
                Content = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["itemsCardViewStackLayoutStyle"],
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label
                        {
                            Text = Favorite.IconFont.ContentSave,
                            Style = (Style)Application.Current.Resources["IconLabel"],
                            VerticalOptions = LayoutOptions.Center,
                        },
                        new Label {Text = "Đặt hàng",
                        HorizontalOptions = LayoutOptions.Start}
                    }
                },
            };

            DatHang.Children.Add(customerCard, 0, 0);
            DatHang.Children.Add(totalAmount, 1, 0);
            DatHang.Children.Add(saveCard, 3, 0);
            Grid.SetRow(DatHang, 4);


            #endregion

            CreateToolBar.Children.Add(ThongTinChung);
            CreateToolBar.Children.Add(stackLayout);
            CreateToolBar.Children.Add(Nangdahang);
            CreateToolBar.Children.Add(SanPham);
            CreateToolBar.Children.Add(DatHang);

            Content = CreateToolBar;
        }
	}
}
