/*
 * Builds the product price page in code as a header, a search bar bound to SearchText, a
 * refreshable item list and a footer with close and add taps; appearing and pull-to-refresh both
 * run LoadProductInStockForEditCommand.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Events;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
namespace sApp.Views
{
    public partial class JalmeBex_ProductPriceView : ContentPage
    {
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        /// <summary>
        /// Reads an application-wide resource by key and casts it, so a resource of another type
        /// throws here.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Giá theo khách hàng";

            var appearingToCommand = new EventToCommand();
            appearingToCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingToCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadProductInStockForEditCommand"));
            var behaviors = new BehaviorCollection { appearingToCommand };
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerLayout = new StackLayout();
            Grid.SetRow(headerLayout, 0);
            headerLayout.BackgroundColor = Resource<Color>("PrimaryColor");
            var headerLabel = new Label
            {
                Text = "Sản phẩm",
                Style = Resource<Style>("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            headerLayout.Children.Add(headerLabel);
            grdAll.Children.Add(headerLayout);

            txtSearchBar = new SearchBar();
            Grid.SetRow(txtSearchBar, 1);
            txtSearchBar.Style = Resource<Style>("MediumGrayLabelStyle");
            txtSearchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchText"));
            txtSearchBar.Placeholder = "Tìm sản phẩm";
            txtSearchBar.Margin = new Thickness(9);
            grdAll.Children.Add(txtSearchBar);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadProductInStockForEditCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView();
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            var templateLoader = new ItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, ItemsListView, refreshView, grdAll, this };
            ItemsListView.ItemTemplate = itemTemplate;
            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 3);
            footerGrid.Margin = new Thickness(9);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeLabel = new Label();
            Grid.SetColumn(closeLabel, 0);
            closeLabel.Text = IconFont.Close;
            closeLabel.Style = Resource<Style>("IconLabelCloseB");
            closeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            closeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            closeLabel.GestureRecognizers.Add(closeTap);
            footerGrid.Children.Add(closeLabel);

            var addFrame = new Frame();
            Grid.SetColumn(addFrame, 3);
            addFrame.Style = Resource<Style>("FrameCardViewStyle2");
            addFrame.VerticalOptions = LayoutOptions.Center;
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            addFrame.GestureRecognizers.Add(addTap);

            var addLayout = new StackLayout
            {
                Style = Resource<Style>("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var plusLabel = new Label();
            plusLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            plusLabel.Style = Resource<Style>("IconLabel19");
            plusLabel.FontAttributes = FontAttributes.Bold;
            plusLabel.HorizontalOptions = LayoutOptions.Center;
            plusLabel.VerticalOptions = LayoutOptions.Center;
            addLayout.Children.Add(plusLabel);
            var addLabel = new Label
            {
                Text = "Thêm",
                Style = Resource<Style>("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addLayout.Children.Add(addLabel);
            addFrame.Content = addLayout;
            footerGrid.Children.Add(addFrame);
            grdAll.Children.Add(footerGrid);

            Content = grdAll;
        }
    }
}
