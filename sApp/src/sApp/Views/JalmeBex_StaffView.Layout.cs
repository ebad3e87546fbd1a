/*
 * Builds the staff list page in code, binding its header, search bar, refreshable list and add
 * button to a new view model whose load command runs whenever the page appears.
 */
namespace sApp.Views
{
    using System;

    using Corcav.Behaviors;
    using sApp.Favorite;
    using sApp.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class JalmeBex_StaffView : ContentPage
    {
        /// <summary>
        /// Created in InitializeComponent and also used as the page's BindingContext, so every
        /// string binding below resolves against it.
        /// </summary>
        private JalmeBex_StaffViewModel staffVM;
        private CollectionView ItemsListView;

        private static object GetResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            staffVM = new JalmeBex_StaffViewModel();

            this.SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Danh mục nhân viên";
            BindingContext = staffVM;

            var appearingToCommand = new EventToCommand();
            appearingToCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingToCommand.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingToCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid();
            rootGrid.SetValue(Grid.RowDefinitionsProperty,
                new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,*,Auto"));

            // Header
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)GetResource("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)GetResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            header.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Danh mục nhân viên",
                Style = (Style)GetResource("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            rootGrid.Children.Add(header);

            // Search
            var searchBar = new SearchBar
            {
                Style = (Style)GetResource("MediumGrayLabelStyle"),
                Placeholder = "Tìm nhân viên",
                Margin = new Thickness(9d)
            };
            Grid.SetRow(searchBar, 1);
            searchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            rootGrid.Children.Add(searchBar);

            // Staff list
            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView();
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };

            var itemTemplateLoader = new StaffItemTemplateLoader();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ItemsListView, refreshView, rootGrid, this };
            itemTemplateLoader.root = this;
            ItemsListView.ItemTemplate = itemTemplate;

            refreshView.Content = ItemsListView;
            rootGrid.Children.Add(refreshView);

            // Bottom bar
            var bottomGrid = new Grid { Margin = new Thickness(9d) };
            Grid.SetRow(bottomGrid, 3);
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame
            {
                Style = (Style)GetResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addContent = new StackLayout
            {
                Style = (Style)GetResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIconLabel = new Label
            {
                Style = (Style)GetResource("IconLabel14"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addContent.Children.Add(addIconLabel);

            var addTextLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)GetResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addContent.Children.Add(addTextLabel);

            addFrame.Content = addContent;
            bottomGrid.Children.Add(addFrame);
            rootGrid.Children.Add(bottomGrid);

            Content = rootGrid;
        }
    }
}
