/*
 * Builds the return-order edit page in code and binds it to a return-order view model taken from
 * DependencyService. InitializeComponent lays out a six-row grid: header, customer card, product
 * title with cart badge, search bar, detail-item list and bottom bar. Every control binds by name
 * to that view model, and the page's Appearing event runs LoadEditDataCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Models;
using sApp.Favorite;
using XLabs.Forms.Services;
using Syncfusion.XForms.BadgeView;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ReturnOrderEditView : ContentPage
    {
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private ListView ItemsListView;

        public sStore_ReturnOrderEditView()
        {
            // The view model is resolved before InitializeComponent, and BindingContext is set
            // only after the layout exists.
            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmsStore_ReturnOrderViewModel;

           // Must follow InitializeComponent, which creates grdAll; before that call the field is
           // null.
           grdAll.BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];
           // Replaces the title set inside InitializeComponent, so this text is what the page
           // shows.
           this.Title = "Chỉnh sửa hóa đơn";
        }

        private void InitializeComponent()
        {
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            this.Title = "Đặt hàng";

            var appearingBehavior = new Corcav.Behaviors.EventToCommand();
            appearingBehavior.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, new Binding("LoadEditDataCommand"));
            var pageBehaviors = new Corcav.Behaviors.BehaviorCollection();
            pageBehaviors.Add(appearingBehavior);
            this.SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, pageBehaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header
            var stkHeader = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(stkHeader, 0);
            var lblHeader = new Label
            {
                Text = "Chỉnh sửa đơn hàng",
                Margin = new Thickness(8),
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            stkHeader.Children.Add(lblHeader);
            grdAll.Children.Add(stkHeader);

            // Customer
            var grdCustomer = new Grid();
            Grid.SetRow(grdCustomer, 1);
            grdCustomer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdCustomer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdCustomer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var stkCustomerTitle = new StackLayout
            {
                Margin = new Thickness(0, 3, 0, 0)
            };
            Grid.SetRow(stkCustomerTitle, 0);
            var lblCustomerTitle = new Label
            {
                Text = "Thông tin khách hàng",
                Margin = new Thickness(3),
                Style = (Style)Application.Current.Resources["LargeLabelStyle"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(lblCustomerTitle, 0);
            stkCustomerTitle.Children.Add(lblCustomerTitle);
            grdCustomer.Children.Add(stkCustomerTitle);

            var frmCustomer = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle"]
            };
            Grid.SetRow(frmCustomer, 1);
            var grdCustomerCard = new Grid();
            grdCustomerCard.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdCustomerCard.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var stkCustomerInfo = new StackLayout();
            Grid.SetColumn(stkCustomerInfo, 0);

            var stkCustomerName = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var lblNameIcon = new Label
            {
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblNameIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
            stkCustomerName.Children.Add(lblNameIcon);
            var lblName = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblName.SetBinding(Label.TextProperty, new Binding("CustomerForEdit.Name"));
            stkCustomerName.Children.Add(lblName);
            stkCustomerInfo.Children.Add(stkCustomerName);

            var stkCustomerPhone = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var lblPhoneIcon = new Label
            {
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblPhoneIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Phone));
            stkCustomerPhone.Children.Add(lblPhoneIcon);
            var lblPhone = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblPhone.SetBinding(Label.TextProperty, new Binding("CustomerForEdit.Phone"));
            stkCustomerPhone.Children.Add(lblPhone);
            stkCustomerInfo.Children.Add(stkCustomerPhone);
            grdCustomerCard.Children.Add(stkCustomerInfo);

            var lblAddCustomer = new Label
            {
                Margin = new Thickness(0, 0, 9, 0),
                TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                Style = (Style)Application.Current.Resources["IconLabel39"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(lblAddCustomer, 1);
            lblAddCustomer.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            var tapAddCustomer = new TapGestureRecognizer();
            tapAddCustomer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCustomerCommand"));
            lblAddCustomer.GestureRecognizers.Add(tapAddCustomer);
            grdCustomerCard.Children.Add(lblAddCustomer);

            frmCustomer.Content = grdCustomerCard;
            grdCustomer.Children.Add(frmCustomer);
            grdAll.Children.Add(grdCustomer);

            // Product list title
            var stkProductTitle = new StackLayout
            {
                Margin = new Thickness(0, 3, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(stkProductTitle, 2);
            var lblProductTitle = new Label
            {
                Text = "Danh sách sản phẩm",
                Margin = new Thickness(3),
                Style = (Style)Application.Current.Resources["LargeLabelStyle"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            stkProductTitle.Children.Add(lblProductTitle);

            var badgeCart = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            badgeCart.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("EditCartQuantity"));
            var lblCart = new Label
            {
                TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblCart.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            badgeCart.Content = lblCart;
            stkProductTitle.Children.Add(badgeCart);
            grdAll.Children.Add(stkProductTitle);

            // Product search
            var frmSearch = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"]
            };
            Grid.SetRow(frmSearch, 3);
            var grdSearch = new Grid();
            grdSearch.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdSearch.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar
            {
                Placeholder = "Tìm sản phẩm",
                FontSize = 13
            };
            Grid.SetColumn(txtSearchBar, 0);
            grdSearch.Children.Add(txtSearchBar);

            var lblAddProduct = new Label
            {
                Margin = new Thickness(0, 0, 9, 0),
                TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                Style = (Style)Application.Current.Resources["IconLabel39"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(lblAddProduct, 1);
            lblAddProduct.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            var tapAddProduct = new TapGestureRecognizer();
            tapAddProduct.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductCommand"));
            lblAddProduct.GestureRecognizers.Add(tapAddProduct);
            grdSearch.Children.Add(lblAddProduct);

            frmSearch.Content = grdSearch;
            grdAll.Children.Add(frmSearch);

            // Detail items
            var grdItems = new Grid();
            Grid.SetRow(grdItems, 4);
            grdItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdItems.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(CreateDetailItemTemplate)
            };
            Grid.SetRow(ItemsListView, 0);
            ItemsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("DetailItems"));
            grdItems.Children.Add(ItemsListView);

            var grdItemsFooter = new Grid();
            Grid.SetRow(grdItemsFooter, 1);
            grdItemsFooter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdItemsFooter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdItemsFooter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdItems.Children.Add(grdItemsFooter);
            grdAll.Children.Add(grdItems);

            // Bottom bar
            var grdBottom = new Grid
            {
                Margin = new Thickness(3, 3, 3, 9)
            };
            Grid.SetRow(grdBottom, 5);
            grdBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grdBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grdBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var lblMenu = new Label
            {
                TextColor = (Color)Application.Current.Resources["PrimaryTextColor"],
                Style = (Style)Application.Current.Resources["IconLabel28"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(lblMenu, 0);
            lblMenu.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Menu));
            var tapMenu = new TapGestureRecognizer();
            tapMenu.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseEditActionCommand"));
            lblMenu.GestureRecognizers.Add(tapMenu);
            grdBottom.Children.Add(lblMenu);

            var btnClose = new Button
            {
                Text = IconFont.Close,
                Style = (Style)Application.Current.Resources["IconButtonRed28"],
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(btnClose, 3);
            btnClose.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            grdBottom.Children.Add(btnClose);
            grdAll.Children.Add(grdBottom);

            this.Content = grdAll;
        }

        /// <summary>
        /// Each list row is built by OrderItemTemplate, with root set to this page.
        /// </summary>
        private object CreateDetailItemTemplate() => new OrderItemTemplate { root = this }.LoadDataTemplate();
    }
}
