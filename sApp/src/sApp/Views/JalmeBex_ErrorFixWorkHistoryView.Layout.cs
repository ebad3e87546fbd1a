using System.Reflection;
using sApp.Favorite;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace sApp.Views {
    public partial class JalmeBex_ErrorFixWorkHistoryView : ContentPage {
        private Grid stkGroupHeight;
        private SfListView ErrorHistoryListView;

        /// <summary>
        /// Fields are read only after LoadFromXaml registers the names.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_ErrorFixWorkHistoryView));
            stkGroupHeight = this.FindByName<Grid>("stkGroupHeight");
            ErrorHistoryListView = this.FindByName<SfListView>("ErrorHistoryListView");
        }

        private void InitializeComponent() {
            if (ResourceLoader.IsEnabled && ResourceLoader.CanProvideContentFor(new ResourceLoader.ResourceLoadingQuery {
                AssemblyName = typeof(JalmeBex_ErrorFixWorkHistoryView).GetTypeInfo().Assembly.GetName(),
                ResourcePath = "App/mimeMex/C.Org/Views/D.Service/E.ErrorFix/ViewHistory/JalmeBex_ErrorFixWorkHistoryView.xaml",
                Instance = this
            })) {
                __InitComponentRuntime();
                return;
            }
            var xamlLoader = Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider;
            if (xamlLoader != null && xamlLoader(GetType()) != null) {
                __InitComponentRuntime();
                return;
            }

            var rootGrid = new Grid();
            var headerStack = new StackLayout();
            var headerGrid = new Grid();
            var closeButton = new Button();
            var titleLabel = new Label();
            var contentLayout = new AbsoluteLayout();
            var scrollView = new ScrollView();
            var contentStack = new StackLayout();
            var refreshView = new RefreshView();
            var listView = new SfListView();

            INameScope nameScope = NameScope.GetNameScope(this);
            if (nameScope == null) {
                nameScope = new NameScope();
            }
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("stkGroupHeight", headerGrid);
            if (headerGrid.StyleId == null) {
                headerGrid.StyleId = "stkGroupHeight";
            }
            nameScope.RegisterName("ErrorHistoryListView", listView);
            if (listView.StyleId == null) {
                listView.StyleId = "ErrorHistoryListView";
            }
            stkGroupHeight = headerGrid;
            ErrorHistoryListView = listView;

            var converters = new ResourceDictionary();
            converters.Add("BoolInverse", new BoolToInverseConverter());

            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            Title = "Lịch sử sửa chữa";

            var fontFamilyName = new OnPlatform<string>();
            fontFamilyName.Android = "Arial.ttf";
            fontFamilyName.iOS = "Samantha.ttf";
            Resources.Add("FontFamilyName", fontFamilyName);
            var tabSizeOnPlatform = new OnPlatform<double>();
            tabSizeOnPlatform.Android = 14d;
            tabSizeOnPlatform.iOS = 12d;
            Resources.Add("TabSizeOnPlatForm", tabSizeOnPlatform);
            var tabSizeOnDevice = new OnIdiom<double>();
            tabSizeOnDevice.Phone = 14d;
            tabSizeOnDevice.Tablet = 24d;
            Resources.Add("TabSizeOnDevice", tabSizeOnDevice);
            var titleSizeOnDevice = new OnIdiom<double>();
            titleSizeOnDevice.Phone = 39d;
            titleSizeOnDevice.Tablet = 68d;
            Resources.Add("TitleSizeOnDevice", titleSizeOnDevice);
            var appTitleHeightSizeOnDevice = new OnIdiom<double>();
            appTitleHeightSizeOnDevice.Phone = 78d;
            appTitleHeightSizeOnDevice.Tablet = 86d;
            Resources.Add("AppTitleHeightSizeOnDevice", appTitleHeightSizeOnDevice);
            var gridFontSizeOnPlatform = new OnPlatform<double>();
            gridFontSizeOnPlatform.Android = 14d;
            gridFontSizeOnPlatform.iOS = 12d;
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
            var gridFontSizeOnDevice = new OnIdiom<double>();
            gridFontSizeOnDevice.Phone = 14d;
            gridFontSizeOnDevice.Tablet = 24d;
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);
            Resources.Add(converters);

            rootGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto");
            rootGrid.BackgroundColor = (Color)FindStaticResource("PrimaryColor");

            headerStack.SetValue(Grid.RowProperty, 0);
            headerStack.BackgroundColor = (Color)FindStaticResource("PrimaryColor");
            headerStack.VerticalOptions = LayoutOptions.FillAndExpand;

            headerGrid.VerticalOptions = LayoutOptions.EndAndExpand;
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            closeButton.SetValue(Grid.ColumnProperty, 0);
            closeButton.Text = IconFont.ArrowLeft;
            closeButton.Style = (Style)FindStaticResource("IconButtonPrimary24");
            closeButton.TextColor = Color.White;
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            closeButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            headerGrid.Children.Add(closeButton);

            titleLabel.SetValue(Grid.ColumnProperty, 1);
            titleLabel.Text = "Lịch sử sửa chữa";
            titleLabel.Style = (Style)FindStaticResource("LargeLabelStyle2");
            titleLabel.TextColor = (Color)FindStaticResource("SecondaryTextColor");
            titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            titleLabel.HorizontalTextAlignment = TextAlignment.Start;
            titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            headerGrid.Children.Add(titleLabel);

            headerStack.Children.Add(headerGrid);
            rootGrid.Children.Add(headerStack);

            contentLayout.SetValue(Grid.RowProperty, 1);
            contentLayout.Margin = new Thickness(0d, 0d, 0d, -9d);
            contentLayout.BackgroundColor = new Color(0.8980392217636108, 0.8980392217636108, 0.8980392217636108, 1d);

            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            contentStack.BackgroundColor = (Color)FindStaticResource("SecondaryColor");

            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshErorFixWorkHistoryDataCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("ErrorHistoryItems"));
            listView.AllowGroupExpandCollapse = true;
            listView.AutoFitMode = AutoFitMode.DynamicHeight;
            listView.IsStickyGroupHeader = true;
            var dataSource = new DataSource();
            dataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "GroupDateEx" });
            listView.DataSource = dataSource;

            var groupHeaderTemplate = new DataTemplate();
            var groupHeaderLoader = new HistoriDateHeaderTemplate();
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, listView, refreshView, contentStack, scrollView, contentLayout, rootGrid, this };
            groupHeaderLoader.root = this;
            ((IDataTemplate)groupHeaderTemplate).LoadTemplate = groupHeaderLoader.LoadDataTemplate;
            listView.GroupHeaderTemplate = groupHeaderTemplate;

            var itemTemplate = new DataTemplate();
            var itemLoader = new ErrorFixWorkHistoryDataTemplate();
            itemLoader.parentValues = new object[] { itemTemplate, listView, refreshView, contentStack, scrollView, contentLayout, rootGrid, this };
            itemLoader.root = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = itemLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            refreshView.Content = listView;
            contentStack.Children.Add(refreshView);
            scrollView.Content = contentStack;
            contentLayout.Children.Add(scrollView);
            rootGrid.Children.Add(contentLayout);
            Content = rootGrid;
        }

        /// <summary>
        /// Unlike FindResource, a key missing from both dictionaries throws here instead of
        /// returning null.
        /// </summary>
        private object FindStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
