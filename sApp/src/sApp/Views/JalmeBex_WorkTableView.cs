/*
 * Builds a four-tab task board page in code: a header with a back button and a title, and a
 * swipeable tab view where each tab holds one grouped list. A view model created during
 * construction is the page's BindingContext. Each list binds its items to a collection on that
 * view model, and the page's Appearing event runs its LoadAllTaskDataCommand. CreateTab builds the
 * list and container for one tab, and FindResource resolves the styles and colors used throughout.
 */
using sApp.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Api = sApp.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WorkTableView : ContentPage
    {
        private int windowHeight = 0;
        /// <summary>
        /// Created in InitializeComponent and used as BindingContext, so every string binding path
        /// here (IsBusy, CloseCommand, the item collections) resolves against it.
        /// </summary>
        private JalmeBex_ErrorFixViewModel errorFixVM;
        private Grid stkGroupHeight;
        private SfListView ErrorWait2ConfirmListView;
        private SfListView ErrorWait2FixListView;
        private SfListView ErrorFixingListView;
        private SfListView ErrorFixedListView;

        public JalmeBex_WorkTableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Also registers the view model and the four lists in a new name scope on the page, so
        /// FindByName on this page can reach them.
        /// </summary>
        private void InitializeComponent()
        {
            var converters = new ResourceDictionary();
            converters.Add("BoolInverse", new BoolToInverseConverter());

            errorFixVM = new JalmeBex_ErrorFixViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Bảng công việc";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            var tabSizeOnDevice = new OnIdiom<double> { Phone = 19d, Tablet = 29d };
            Resources.Add("TabSizeOnDevice", tabSizeOnDevice);
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add(converters);

            BindingContext = errorFixVM;

            var appearingCommand = new Corcav.Behaviors.EventToCommand();
            appearingCommand.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, "LoadAllTaskDataCommand");
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                BackgroundColor = (Color)FindResource("PrimaryColor")
            };

            stkGroupHeight = new Grid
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

            var closeButton = new Button
            {
                Text = sApp.Favorite.IconFont.ArrowLeft,
                Style = (Style)FindResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            Grid.SetColumn(closeButton, 0);
            stkGroupHeight.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Bảng công việc",
                Style = (Style)FindResource("LargeLabelStyle2"),
                TextColor = (Color)FindResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            stkGroupHeight.Children.Add(titleLabel);

            var header = new StackLayout
            {
                BackgroundColor = (Color)FindResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { stkGroupHeight }
            };
            Grid.SetRow(header, 0);
            rootGrid.Children.Add(header);

            var tabView = new SfTabView
            {
                BackgroundColor = (Color)FindResource("WhiteTextColor"),
                Margin = new Thickness(0d, 0d, 0d, -9d),
                EnableSwiping = true,
                VisibleHeaderCount = 3,
                DisplayMode = TabDisplayMode.Text,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Color = (Color)FindResource("PrimaryColor"),
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 2d
                }
            };
            Grid.SetRow(tabView, 1);

            ErrorWait2ConfirmListView = new SfListView();
            tabView.Items.Add(CreateTab("Chờ xác nhận", tabSizeOnDevice, ErrorWait2ConfirmListView, "ErrorWait2ConfirmItems",
                LoadErrorWait2ConfirmGroupHeaderTemplate, LoadErrorWait2ConfirmItemTemplate));

            ErrorWait2FixListView = new SfListView();
            tabView.Items.Add(CreateTab("Chờ xử lý", tabSizeOnDevice, ErrorWait2FixListView, "ErrorWait2FixItems",
                LoadErrorWait2FixGroupHeaderTemplate, LoadErrorWait2FixItemTemplate));

            ErrorFixingListView = new SfListView();
            tabView.Items.Add(CreateTab("Đang xử lý", tabSizeOnDevice, ErrorFixingListView, "ErrorFixingItems",
                LoadErrorFixingGroupHeaderTemplate, LoadErrorFixingItemTemplate));

            ErrorFixedListView = new SfListView();
            tabView.Items.Add(CreateTab("Đã hoàn thành", tabSizeOnDevice, ErrorFixedListView, "ErrorFixedItems",
                LoadErrorFixedGroupHeaderTemplate, LoadErrorFixedItemTemplate));

            rootGrid.Children.Add(tabView);

            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("errorFixVM", errorFixVM);
            nameScope.RegisterName("stkGroupHeight", stkGroupHeight);
            nameScope.RegisterName("ErrorWait2ConfirmListView", ErrorWait2ConfirmListView);
            nameScope.RegisterName("ErrorWait2FixListView", ErrorWait2FixListView);
            nameScope.RegisterName("ErrorFixingListView", ErrorFixingListView);
            nameScope.RegisterName("ErrorFixedListView", ErrorFixedListView);

            Content = rootGrid;
        }

        private SfTabItem CreateTab(string title, double titleFontSize, SfListView listView, string itemsPath,
            Func<object> loadGroupHeaderTemplate, Func<object> loadItemTemplate)
        {
            // The path is resolved against the page's BindingContext, so it must name a collection
            // property on JalmeBex_ErrorFixViewModel.
            listView.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
            listView.AllowGroupExpandCollapse = true;
            // DynamicHeight lets each row size itself to its template's content instead of a fixed
            // row height.
            listView.AutoFitMode = AutoFitMode.DynamicHeight;
            listView.IsStickyGroupHeader = true;

            var dataSource = new Syncfusion.DataSource.DataSource();
            // Items with the same GroupDateEx value share one header, which stays pinned and can
            // collapse its group because of the settings above.
            dataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "GroupDateEx" });
            listView.DataSource = dataSource;
            listView.GroupHeaderTemplate = new DataTemplate(loadGroupHeaderTemplate);
            listView.ItemTemplate = new DataTemplate(loadItemTemplate);

            var listContainer = new StackLayout
            {
                BackgroundColor = (Color)FindResource("SecondaryColor"),
                Children = { listView }
            };

            var scrollView = new ScrollView { Content = listContainer };
            // Proportional size 1,1 with an absolute origin makes the scroll view fill the whole
            // tab area.
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var tabContent = new AbsoluteLayout
            {
                BackgroundColor = Color.FromRgb(229, 229, 229),
                Margin = new Thickness(0d, 0d, 0d, -9d),
                Children = { scrollView }
            };
            Grid.SetRow(tabContent, 1);

            return new SfTabItem
            {
                Title = title,
                TitleFontSize = titleFontSize,
                SelectionColor = (Color)FindResource("PrimaryColor"),
                TitleFontColor = (Color)FindResource("GrayColor"),
                Content = tabContent
            };
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources with the same key; if
            // neither has the key, the application dictionary's indexer throws.
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
