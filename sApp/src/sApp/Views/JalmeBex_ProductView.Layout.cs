/*
 * Builds the product page in code: a header with a back button, a search bar bound to SearchText,
 * a pull-to-refresh item list and an Add card. All of these bind to a new
 * JalmeBex_ProductViewModel.
 */
using System;
using sApp.ViewModels;
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_ProductView : ContentPage
    {
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Danh mục sản phẩm";
            BindingContext = new JalmeBex_ProductViewModel();

            var appearingCommand = new Corcav.Behaviors.EventToCommand();
            appearingCommand.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, "LoadProductInStockForEditCommand");
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(header, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)Application.Current.Resources["IconButtonPrimary24"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            header.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Sản phẩm",
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            grdAll.Children.Add(header);

            txtSearchBar = new SearchBar
            {
                Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                Placeholder = "Tìm sản phẩm",
                Margin = new Thickness(9)
            };
            Grid.SetRow(txtSearchBar, 1);
            txtSearchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            grdAll.Children.Add(txtSearchBar);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadProductInStockForEditCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView();
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            ItemsListView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footer = new Grid { Margin = new Thickness(9) };
            Grid.SetRow(footer, 3);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addStack = new StackLayout
            {
                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIcon = new Label();
            addIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addIcon.Style = (Style)Application.Current.Resources["IconLabel19"];
            addIcon.FontAttributes = FontAttributes.Bold;
            addIcon.HorizontalOptions = LayoutOptions.Center;
            addIcon.VerticalOptions = LayoutOptions.Center;
            addStack.Children.Add(addIcon);

            var addLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addStack.Children.Add(addLabel);

            addFrame.Content = addStack;
            footer.Children.Add(addFrame);
            grdAll.Children.Add(footer);

            Content = grdAll;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
