/*
 * Builds in code a page for editing an order's customer and item lines: a six-row grid holding a
 * header with a cart badge, a customer card, a product search bar, a refreshable item list and a
 * footer of actions. Order data and actions reach the page only through bindings by path name, so
 * the BindingContext set on the page must expose properties and commands whose names match these
 * strings. Each Build method creates one section, sets its own row in the outer grid and returns
 * it. InitializeComponent adds the sections and makes the grid the page content. Colors and styles
 * come from the application resources through Resource.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ReturnOrderEditView : ContentPage
    {
        /// <summary>
        /// These three fields are assigned only while InitializeComponent builds the tree, so they
        /// are null until the constructor has finished.
        /// </summary>
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        /// <summary>
        /// Builds the whole view tree at once; the bindings made here stay unresolved until a
        /// BindingContext is assigned, and then pick up its values.
        /// </summary>
        public JalmeBex_Client_ReturnOrderEditView(iSell_Client_SaleOrderEditViewModel model)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Đặt hàng";

            var appearing = new EventToCommand();
            appearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadEditDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            grdAll.Children.Add(BuildHeader());
            grdAll.Children.Add(BuildCustomerSection());
            grdAll.Children.Add(BuildSearchSection());
            grdAll.Children.Add(BuildItemsSection());
            grdAll.Children.Add(BuildFooter());

            Content = grdAll;
        }

        private View BuildHeader()
        {
            // The title sits in the auto first column and a star middle column absorbs the spare
            // width, which pins the cart badge in the last column to the right edge.
            var header = new Grid { BackgroundColor = Resource<Color>("PrimaryColor") };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleLabel = new Label
            {
                Text = "Chỉnh sửa đơn hàng",
                Margin = new Thickness(9),
                Style = Resource<Style>("LargeLabelStyle2"),
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(titleLabel, 0);
            header.Children.Add(titleLabel);

            var cartLabel = new Label
            {
                TextColor = Resource<Color>("SecondaryColor"),
                Style = Resource<Style>("IconLabel24"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            // A binding with a fixed Source and no path yields the source value itself, so the
            // icon text is the IconFont.Cart constant whatever the BindingContext is.
            cartLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Cart });

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Content = cartLabel
            };
            Grid.SetColumn(cartBadge, 2);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("EditCartQuantity"));
            header.Children.Add(cartBadge);

            return header;
        }

        private View BuildCustomerSection()
        {
            // Three auto rows: the caption goes in row 0, the customer card in row 1, and row 2
            // stays empty.
            var section = new Grid();
            Grid.SetRow(section, 1);
            section.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            section.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            section.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var captionStack = new StackLayout { Margin = new Thickness(0, 3, 0, 0) };
            Grid.SetRow(captionStack, 0);
            var captionLabel = new Label
            {
                Text = "Thông tin khách hàng",
                Margin = new Thickness(3),
                Style = Resource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(captionLabel, 0);
            captionStack.Children.Add(captionLabel);
            section.Children.Add(captionStack);

            var customerGrid = new Grid();
            // The star column gives the name and phone stack all spare width, while the plus icon
            // in the auto column keeps its own size at the right.
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var infoStack = new StackLayout();
            Grid.SetColumn(infoStack, 0);

            var nameStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var accountIcon = new Label
            {
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            accountIcon.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Account });
            nameStack.Children.Add(accountIcon);
            var nameLabel = new Label
            {
                Style = Resource<Style>("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Name and phone both read through CustomerForEdit, so if the view model replaces that
            // object and raises change notification for it, both labels update together.
            nameLabel.SetBinding(Label.TextProperty, new Binding("CustomerForEdit.Name"));
            nameStack.Children.Add(nameLabel);
            infoStack.Children.Add(nameStack);

            var phoneStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var phoneIcon = new Label
            {
                Style = Resource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            phoneIcon.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Phone });
            phoneStack.Children.Add(phoneIcon);
            var phoneLabel = new Label
            {
                Style = Resource<Style>("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            phoneLabel.SetBinding(Label.TextProperty, new Binding("CustomerForEdit.Phone"));
            phoneStack.Children.Add(phoneLabel);
            infoStack.Children.Add(phoneStack);

            customerGrid.Children.Add(infoStack);

            var addCustomerLabel = new Label
            {
                Margin = new Thickness(0, 0, 9, 0),
                TextColor = Resource<Color>("PrimaryColor"),
                Style = Resource<Style>("IconLabel39"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addCustomerLabel, 1);
            addCustomerLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Plus });
            // A label has no Command property, so the tap recognizer carries AddCustomerCommand
            // for it.
            var addCustomerTap = new TapGestureRecognizer();
            addCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCustomerCommand"));
            addCustomerLabel.GestureRecognizers.Add(addCustomerTap);
            customerGrid.Children.Add(addCustomerLabel);

            var customerFrame = new Frame
            {
                Style = Resource<Style>("FrameCardViewStyle"),
                Content = customerGrid
            };
            Grid.SetRow(customerFrame, 1);
            section.Children.Add(customerFrame);

            return section;
        }

        private View BuildSearchSection()
        {
            var searchGrid = new Grid();
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // SearchBar.Text binds two-way by default, so typed text is written back to
            // SearchText.
            txtSearchBar = new SearchBar
            {
                StyleId = "txtSearchBar",
                Style = Resource<Style>("MediumGrayLabelStyle"),
                Placeholder = "Tìm sản phẩm"
            };
            Grid.SetRow(txtSearchBar, 0);
            txtSearchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchText"));
            searchGrid.Children.Add(txtSearchBar);

            var addProductLabel = new Label
            {
                Margin = new Thickness(0, 0, 9, 0),
                TextColor = Resource<Color>("PrimaryColor"),
                Style = Resource<Style>("IconLabel39"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addProductLabel, 1);
            addProductLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Plus });
            var addProductTap = new TapGestureRecognizer();
            addProductTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductCommand"));
            addProductLabel.GestureRecognizers.Add(addProductTap);
            searchGrid.Children.Add(addProductLabel);

            var searchFrame = new Frame
            {
                Style = Resource<Style>("FrameCardViewStyleNoColor"),
                Content = searchGrid
            };
            // The returned frame, not the inner grid, carries the outer row, which places the
            // search bar in row 3 of grdAll.
            Grid.SetRow(searchFrame, 3);
            return searchFrame;
        }

        private View BuildItemsSection()
        {
            var itemsGrid = new Grid();
            Grid.SetRow(itemsGrid, 4);
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // A vertical grid layout with a span of 1 lays the items out in a single column.
            ItemsListView = new CollectionView
            {
                StyleId = "ItemsListView",
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 }
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("DetailItems"));

            var refreshView = new RefreshView { Content = ItemsListView };
            Grid.SetRow(refreshView, 0);
            // A pull-to-refresh runs InitOrderCommand, a different command from the
            // LoadEditDataCommand run on Appearing.
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("InitOrderCommand"));
            // One-way from IsBusy: the spinner stops when the view model sets IsBusy false, and
            // the control's own IsRefreshing changes are not written back into IsBusy.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            itemsGrid.Children.Add(refreshView);

            var summaryGrid = new Grid();
            Grid.SetRow(summaryGrid, 1);
            // Three equal star columns split the row width into thirds, so a width of 360 gives
            // 120 to each; the grid sits in the auto row under the list.
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            itemsGrid.Children.Add(summaryGrid);

            return itemsGrid;
        }

        private View BuildFooter()
        {
            // The bottom margin of 9 against 3 on the other sides leaves more space below the
            // footer icons.
            var footer = new Grid { Margin = new Thickness(3, 3, 3, 9) };
            Grid.SetRow(footer, 5);
            // The menu icon sits in auto column 0, and star column 1 takes the spare width,
            // pushing the close button in column 3 to the right edge; column 2 gets no child.
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var menuLabel = new Label
            {
                TextColor = Resource<Color>("PrimaryTextColor"),
                Style = Resource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(menuLabel, 0);
            menuLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.Menu });
            var menuTap = new TapGestureRecognizer();
            menuTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseEditActionCommand"));
            menuLabel.GestureRecognizers.Add(menuTap);
            footer.Children.Add(menuLabel);

            // The close glyph is assigned directly rather than bound, which has the same effect as
            // the fixed-source bindings used on the icon labels.
            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = Resource<Style>("IconButtonPrimary29"),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeButton, 3);
            // A button follows its command's CanExecute, so it is disabled whenever CloseCommand
            // reports it cannot run.
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            footer.Children.Add(closeButton);

            return footer;
        }

        /// <summary>
        /// Reads the key once and casts it. A missing key makes the ResourceDictionary indexer
        /// throw KeyNotFoundException, and a value of another type fails the cast, so every key
        /// used above must exist before the page is built. Values read here do not follow later
        /// changes to the dictionary.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
    }
}
