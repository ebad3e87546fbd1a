/*
 * Builds a product-part catalogue page entirely in code: a header whose back button is bound to
 * CloseCommand, and a two-tab view. The first tab lists every part with pull-to-refresh on
 * LoadDataCommand, which also runs on Appearing. The second tab shows a horizontal strip of kinds
 * above the parts of a kind, refreshed through LoadProductKindDataCommand. Each tab ends with an
 * add bar from CreateAddBar, bound to a different command.
 */
using sApp.ViewModels;
using sApp.Favorite;
using System;
using Corcav.Behaviors;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartView : ContentPage
    {
        private JalmeBex_ProductPartViewModel productPartVM;
        private Grid grdAll;
        private CollectionView ProductPartListView;
        private CollectionView ProductKindListView;
        private CollectionView ProductPartOnKindListView;

        public JalmeBex_ProductPartView(JalmeBex_ProductPartViewModel productPartVM)
        {
            InitializeComponent();

            // The passed view model replaces the one InitializeComponent created. This must come
            // after that call, which sets BindingContext itself.
            this.productPartVM = productPartVM;
            BindingContext = productPartVM;
            this.grdAll = grdAll;
            this.ProductPartListView = ProductPartListView;
            this.ProductKindListView = ProductKindListView;
            this.ProductPartOnKindListView = ProductPartOnKindListView;
        }

        /// <summary>
        /// Builds the whole page in code and sets BindingContext to a view model created here; the
        /// constructors without a view model then replace it with the shared one from DependencyService.
        /// </summary>
        private void InitializeComponent()
        {
            var tabSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };

            productPartVM = new JalmeBex_ProductPartViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Danh mục sản phẩm";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("TabSizeOnDevice", tabSizeOnDevice);
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add(new ResourceDictionary { { "BoolInverse", new BoolToInverseConverter() } });

            BindingContext = productPartVM;

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection { loadOnAppearing };
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header bar with back button and page caption
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)FindStaticResource("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)FindStaticResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeButton, 0);
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            header.Children.Add(closeButton);

            header.Children.Add(new Label
            {
                Text = "Linh kiện",
                Style = (Style)FindStaticResource("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
            grdAll.Children.Add(header);

            var tabView = new SfTabView
            {
                EnableSwiping = false,
                VisibleHeaderCount = -1,
                DisplayMode = TabDisplayMode.Text,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Color = (Color)FindStaticResource("PrimaryColor"),
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 2d
                }
            };
            Grid.SetRow(tabView, 1);

            // Tab: all product parts
            var rootContent = new Grid();
            rootContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(rootContent, 1);

            var productPartRefresh = new RefreshView();
            Grid.SetRow(productPartRefresh, 0);
            productPartRefresh.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));
            productPartRefresh.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ProductPartListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(LoadProductPartTemplate)
            };
            Grid.SetRow(ProductPartListView, 3);
            ProductPartListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            productPartRefresh.Content = ProductPartListView;
            rootContent.Children.Add(productPartRefresh);

            var rootAddBar = CreateAddBar("AddCommand");
            Grid.SetRow(rootAddBar, 1);
            rootContent.Children.Add(rootAddBar);

            tabView.Items.Add(new SfTabItem
            {
                Title = "Danh mục gốc",
                TitleFontSize = tabSizeOnDevice,
                SelectionColor = (Color)FindStaticResource("PrimaryColor"),
                TitleFontColor = (Color)FindStaticResource("GrayColor"),
                Content = rootContent
            });

            // Tab: product parts by kind
            var kindContent = new Grid();
            kindContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            kindContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            kindContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var kindOuter = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(9d)
            };

            var kindStrip = new StackLayout
            {
                Style = (Style)FindStaticResource("CarouselStack39"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(kindStrip, 0);

            ProductKindListView = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 },
                ItemTemplate = new DataTemplate(LoadProductKindTemplate)
            };
            ProductKindListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ProductKindItems"));
            kindStrip.Children.Add(new RefreshView { Content = ProductKindListView });
            kindOuter.Children.Add(kindStrip);
            kindContent.Children.Add(kindOuter);

            var partOnKindRefresh = new RefreshView { Margin = new Thickness(9d) };
            Grid.SetRow(partOnKindRefresh, 1);
            partOnKindRefresh.SetBinding(RefreshView.CommandProperty, new Binding("LoadProductKindDataCommand"));
            partOnKindRefresh.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ProductPartOnKindListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(LoadProductPartOnKindTemplate)
            };
            Grid.SetRow(ProductPartOnKindListView, 3);
            ProductPartOnKindListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ProductPartOnKindItems"));
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ProductKindListView", ProductKindListView);
            nameScope.RegisterName("ProductPartOnKindListView", ProductPartOnKindListView);
            partOnKindRefresh.Content = ProductPartOnKindListView;
            kindContent.Children.Add(partOnKindRefresh);

            var kindAddBar = CreateAddBar("ViewProductPartsCommand");
            Grid.SetRow(kindAddBar, 2);
            kindContent.Children.Add(kindAddBar);

            tabView.Items.Add(new SfTabItem
            {
                Title = "Theo chủng loại",
                TitleFontSize = tabSizeOnDevice,
                SelectionColor = (Color)FindStaticResource("PrimaryColor"),
                TitleFontColor = (Color)FindStaticResource("GrayColor"),
                Content = kindContent
            });

            grdAll.Children.Add(tabView);

            Content = grdAll;
        }

        /// <summary>
        /// The card sits in the last Auto column behind a Star column, so it is pushed to the right
        /// edge of the bar.
        /// </summary>
        private Grid CreateAddBar(string commandPath)
        {
            var bar = new Grid { Margin = new Thickness(9d) };
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var card = new Frame
            {
                Style = (Style)FindStaticResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(card, 3);

            var tap = new TapGestureRecognizer();
            // The path resolves against the BindingContext the bar inherits from the page, e.g.
            // "AddCommand" on the root tab.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
            card.GestureRecognizers.Add(tap);

            var cardContent = new StackLayout
            {
                Style = (Style)FindStaticResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var icon = new Label
            {
                Style = (Style)FindStaticResource("IconLabel19"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Path "." with an explicit source binds the label text to the PlusBox glyph string
            // itself.
            icon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            cardContent.Children.Add(icon);

            cardContent.Children.Add(new Label
            {
                Text = "Thêm",
                Style = (Style)FindStaticResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });

            card.Content = cardContent;
            bar.Children.Add(card);
            return bar;
        }

        /// <summary>
        /// Looks up only the application-level dictionary, so the keys this page adds to its own
        /// Resources are not found here.
        /// </summary>
        private static object FindStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private object LoadProductKindTemplate()
        {
            // The DataTemplate calls this once per realized item, so each item gets its own
            // freshly created view.
            return CreateProductKindItemTemplate().CreateContent();
        }

        private object LoadProductPartOnKindTemplate()
        {
            // Hands the template this page as root, giving item views a way back to the page.
            return new PartOnKindCardTemplate { root = this }.LoadDataTemplate();
        }
    }

}
