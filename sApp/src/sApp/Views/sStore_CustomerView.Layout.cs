/*
 * Builds the customer list page in code, binding search text, list items, refresh, close and add
 * actions to the view model; LoadDataCommand runs on Appearing.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;

using sApp.Models;
using sApp.ViewModels;
using sApp.Favorite;

namespace sApp.Views
{	
    public partial class sStore_CustomerView : ContentPage
    {
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private ListView ItemsListView;

        public sStore_CustomerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the list's row stretches; the header, search and footer rows size to their content.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "DANH MỤC KHÁCH HÀNG";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(headerLayout, 0);
            var headerLabel = new Label
            {
                Text = "Danh mục khách hàng",
                Margin = new Thickness(8),
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            headerLayout.Children.Add(headerLabel);
            grdAll.Children.Add(headerLayout);

            // Search
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 1);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            txtSearchBar = new SearchBar
            {
                StyleId = "txtSearchBar",
                Placeholder = "Tìm khách hàng",
                FontSize = 13
            };
            Grid.SetColumn(txtSearchBar, 0);
            txtSearchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchText"));
            searchGrid.Children.Add(txtSearchBar);
            grdAll.Children.Add(searchGrid);

            // Customer list
            ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ItemsListView",
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(ItemsListView, 2);
            ItemsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("Items"));
            ItemsListView.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadDataCommand"));
            ItemsListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            ItemsListView.ItemTemplate = new DataTemplate(CreateCustomerCell);
            grdAll.Children.Add(ItemsListView);

            // Footer
            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 3);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = (Style)Application.Current.Resources["IconButtonRed28"],
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeButton, 0);
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            footerGrid.Children.Add(closeButton);

            var addFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCustomerCommand"));
            addFrame.GestureRecognizers.Add(addTap);

            var addLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["itemsCardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var addIconLabel = new Label
            {
                Style = (Style)Application.Current.Resources["IconLabel"],
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
            addLayout.Children.Add(addIconLabel);
            var addTextLabel = new Label
            {
                Text = "Thêm",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addLayout.Children.Add(addTextLabel);
            addFrame.Content = addLayout;
            footerGrid.Children.Add(addFrame);
            grdAll.Children.Add(footerGrid);

            grdAll.StyleId = "grdAll";
            Content = grdAll;
        }
    }
}
