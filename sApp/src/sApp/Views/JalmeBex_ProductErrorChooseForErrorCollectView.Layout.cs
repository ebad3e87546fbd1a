using Corcav.Behaviors;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductErrorChooseForErrorCollectView : ContentPage
    {
        private Grid grdAll;
        private CollectionView ItemsListView;

        /// <summary>
        /// Builds the whole page in code. Both constructors call it before BindingContext is set.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Danh mục sản phẩm";

            var appearingBehavior = new EventToCommand();
            appearingBehavior.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingBehavior);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout();
            Grid.SetRow(header, 0);
            header.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
            var titleLabel = new Label
            {
                Text = "Tình trạng lỗi",
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            grdAll.Children.Add(header);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.TwoWay));

            ItemsListView = new CollectionView();
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            var itemTemplateLoader = new ErrorItemTemplateLoader();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ItemsListView, refreshView, grdAll, this };
            itemTemplateLoader.root = this;
            ItemsListView.ItemTemplate = itemTemplate;
            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footer = new Grid();
            Grid.SetRow(footer, 2);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeLabel = new Label
            {
                Text = IconFont.Close,
                Style = (Style)Application.Current.Resources["IconLabelCloseB"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeLabel, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            closeLabel.GestureRecognizers.Add(closeTap);
            footer.Children.Add(closeLabel);

            var addFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            addFrame.GestureRecognizers.Add(addTap);

            var addStack = new StackLayout
            {
                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var plusLabel = new Label();
            plusLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            plusLabel.Style = (Style)Application.Current.Resources["IconLabel19"];
            plusLabel.FontAttributes = FontAttributes.Bold;
            plusLabel.HorizontalOptions = LayoutOptions.Center;
            plusLabel.VerticalOptions = LayoutOptions.Center;
            addStack.Children.Add(plusLabel);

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
    }
}
