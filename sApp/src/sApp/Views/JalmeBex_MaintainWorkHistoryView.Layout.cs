/*
 * Builds the maintenance history page in code: a header with a back button bound to CloseCommand,
 * and a pull-to-refresh list of MaintainWorkHistoryItems grouped by GroupDateEx.
 */
namespace sApp.Views
{
    using sApp.Favorite;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Syncfusion.XForms.TabView;
    using XLabs.Forms.Controls;
    using sApp.ViewModels;
    using Syncfusion.SfDataGrid.XForms;
    using Syncfusion.ListView.XForms;
    using Corcav.Behaviors;
    using XLabs.Forms.Behaviors;

    /// <summary>
    /// This class shows the end user the maintenance work history, grouped by date.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    public partial class JalmeBex_MaintainWorkHistoryView : ContentPage
    {

        #region XAML STUBS

        /// <summary>
        /// The maintain work history list view
        /// </summary>
        public static SfListView MaintainWorkHistoryListView = null;

        /// <summary>
        /// Static, so each page that is built reassigns it; its columns 2 and 3 stay empty.
        /// </summary>
        static Grid stkGroupHeight = null;

        #endregion

        #region Layout

        /// <summary>
        /// The refresh spinner reads IsBusy one way and never writes it back.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Lịch sử bảo trì";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("TabSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add(new ResourceDictionary { { "BoolInverse", new BoolToInverseConverter() } });

            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };

            // Header
            var headerStack = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerStack, 0);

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
                Text = IconFont.ArrowLeft,
                Style = (Style)Application.Current.Resources["IconButtonPrimary24"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            Grid.SetColumn(closeButton, 0);
            stkGroupHeight.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Lịch sử bảo trì",
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            stkGroupHeight.Children.Add(titleLabel);

            headerStack.Children.Add(stkGroupHeight);
            pageGrid.Children.Add(headerStack);

            // Body
            var bodyLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0d, 0d, 0d, -9d),
                BackgroundColor = Color.FromRgb(229, 229, 229)
            };
            Grid.SetRow(bodyLayout, 1);

            var scrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var listStack = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"]
            };

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshMaintainWorkHistoryDataCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            MaintainWorkHistoryListView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                IsStickyGroupHeader = true
            };
            MaintainWorkHistoryListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("MaintainWorkHistoryItems"));

            var dataSource = new Syncfusion.DataSource.DataSource();
            dataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor { PropertyName = "GroupDateEx" });
            MaintainWorkHistoryListView.SetValue(SfListView.DataSourceProperty, dataSource);

            var groupHeaderLoader = new GroupHeaderTemplateLoader { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderLoader.LoadDataTemplate);
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, MaintainWorkHistoryListView, refreshView, listStack, scrollView, bodyLayout, pageGrid, this };
            MaintainWorkHistoryListView.GroupHeaderTemplate = groupHeaderTemplate;

            var itemLoader = new ItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);
            itemLoader.parentValues = new object[] { itemTemplate, MaintainWorkHistoryListView, refreshView, listStack, scrollView, bodyLayout, pageGrid, this };
            MaintainWorkHistoryListView.ItemTemplate = itemTemplate;

            refreshView.Content = MaintainWorkHistoryListView;
            listStack.Children.Add(refreshView);
            scrollView.Content = listStack;
            bodyLayout.Children.Add(scrollView);
            pageGrid.Children.Add(bodyLayout);

            Content = pageGrid;
        }

        #endregion
    }
}
