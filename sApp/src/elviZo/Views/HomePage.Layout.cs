/*
 * Builds the home page's visual tree in code: page resources, a behavior that runs LoadDataCommand
 * on Appearing, a colored title bar, and a swipeable tab view with three word tabs. Each tab comes
 * from CreateWordsTab, which returns its CollectionView through an out parameter so the page can
 * store it and register it by name. GetResource looks in page resources first, then application
 * resources.
 */
using Corcav.Behaviors;
using Syncfusion.XForms.TabView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    public partial class HomePage : ContentPage
    {
        private void InitializeComponent()
        {
            var tabSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            var appTitleHeightSizeOnDevice = new OnIdiom<double> { Phone = 78d, Tablet = 86d };

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Mở rộng";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("TabSizeOnDevice", tabSizeOnDevice);
            Resources.Add("AppTitleHeightSizeOnDevice", appTitleHeightSizeOnDevice);

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var titleBar = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                BackgroundColor = (Color)GetResource("PrimaryColor"),
                HeightRequest = appTitleHeightSizeOnDevice
            };

            var appTitle = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(3d)
            };
            Grid.SetColumn(appTitle, 0);

            var schoolIcon = new Label
            {
                Style = (Style)GetResource("IconLabel39"),
                TextColor = Color.LightGoldenrodYellow,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            schoolIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.School));
            appTitle.Children.Add(schoolIcon);

            var appName = new Label
            {
                Text = "iVocaStudy",
                Style = (Style)GetResource("LargerLabelStyle"),
                TextColor = Color.LightGoldenrodYellow,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            appTitle.Children.Add(appName);
            titleBar.Children.Add(appTitle);

            var tabView = new SfTabView
            {
                BackgroundColor = Color.Transparent,
                EnableSwiping = true,
                VisibleHeaderCount = -1,
                DisplayMode = TabDisplayMode.Text
            };

            CollectionView randomItems;
            CollectionView favoriteItems;
            CollectionView recentItems;
            tabView.Items.Add(CreateWordsTab("Từ ngẫu nhiên", tabSizeOnDevice, "RandomItemsListView", LoadRandomItemTemplate, out randomItems));
            tabView.Items.Add(CreateWordsTab("Từ yêu thích", tabSizeOnDevice, "FavoriteItemsListView", LoadFavoriteItemTemplate, out favoriteItems));
            tabView.Items.Add(CreateWordsTab("Từ gần đây", tabSizeOnDevice, "RecentItemsListView", LoadRecentItemTemplate, out recentItems));

            RandomItemsListView = randomItems;
            FavoriteItemsListView = favoriteItems;
            RecentItemsListView = recentItems;

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("RandomItemsListView", RandomItemsListView);
            nameScope.RegisterName("FavoriteItemsListView", FavoriteItemsListView);
            nameScope.RegisterName("RecentItemsListView", RecentItemsListView);

            var pageLayout = new StackLayout();
            pageLayout.Children.Add(titleBar);
            pageLayout.Children.Add(tabView);
            Content = pageLayout;
        }

        /// <summary>
        /// The OnIdiom tab size converts implicitly to a double for the current idiom.
        /// </summary>
        private SfTabItem CreateWordsTab(string title, double titleFontSize, string listName, Func<object> loadItemTemplate, out CollectionView wordsView)
        {
            var searchBar = new SearchBar
            {
                Style = (Style)GetResource("MediumGrayLabelStyle"),
                Placeholder = "Tìm kiếm"
            };
            searchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchWord"));

            wordsView = new CollectionView
            {
                StyleId = listName,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(loadItemTemplate)
            };
            // All three tabs bind the same SearchWord and EWordMeaningItems, so they differ only
            // in item template.
            wordsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("EWordMeaningItems"));

            var refreshView = new RefreshView { Content = wordsView };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));

            var wordsLayout = new StackLayout();
            wordsLayout.Children.Add(searchBar);
            wordsLayout.Children.Add(refreshView);

            var tabContent = new StackLayout();
            tabContent.Children.Add(wordsLayout);

            return new SfTabItem
            {
                Title = title,
                TitleFontSize = titleFontSize,
                TitleFontColor = (Color)GetResource("GrayColor"),
                Content = tabContent
            };
        }

        private object GetResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Throws KeyNotFoundException when neither dictionary holds the key.
            return Application.Current.Resources[key];
        }
    }
}
