/*
 * Builds the page in code, binds it to a new view model that loads data on Appearing, and stacks a
 * header, a pull-to-refresh item list and an add footer.
 */
using System;
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_ProductGroupView : ContentPage
    {
        private Grid grdAll;
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            var mainGrid = new Grid();
            var itemsView = new CollectionView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("grdAll", mainGrid);
            if (mainGrid.StyleId == null)
                mainGrid.StyleId = "grdAll";
            nameScope.RegisterName("ItemsListView", itemsView);
            if (itemsView.StyleId == null)
                itemsView.StyleId = "ItemsListView";
            grdAll = mainGrid;
            ItemsListView = itemsView;

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Nhóm sản phẩm";
            BindingContext = new JalmeBex_ProductGroupViewModel();

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)GetStaticResource("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)GetStaticResource("IconButtonPrimary24"),
                TextColor = Color.White
            };
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            closeButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            header.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Danh mục nhóm hàng",
                Style = (Style)GetStaticResource("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            mainGrid.Children.Add(header);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.TwoWay));

            Grid.SetRow(itemsView, 3);
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            itemsView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };

            var itemTemplate = new DataTemplate();
            var templateLoader = new ItemTemplateLoader();
            templateLoader.parentValues = new object[] { itemTemplate, itemsView, refreshView, mainGrid, this };
            templateLoader.root = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            itemsView.ItemTemplate = itemTemplate;
            refreshView.Content = itemsView;
            mainGrid.Children.Add(refreshView);

            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 2);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame();
            Grid.SetColumn(addFrame, 3);
            addFrame.Style = (Style)GetStaticResource("FrameCardViewStyle2");
            addFrame.VerticalOptions = LayoutOptions.Center;

            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            addFrame.GestureRecognizers.Add(addTap);

            var addStack = new StackLayout
            {
                Style = (Style)GetStaticResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var iconLabel = new Label();
            iconLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.PlusBox });
            iconLabel.Style = (Style)GetStaticResource("IconLabel19");
            iconLabel.FontAttributes = FontAttributes.Bold;
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            iconLabel.VerticalOptions = LayoutOptions.Center;
            addStack.Children.Add(iconLabel);

            var addLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)GetStaticResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addStack.Children.Add(addLabel);

            addFrame.Content = addStack;
            footerGrid.Children.Add(addFrame);
            mainGrid.Children.Add(footerGrid);

            Content = mainGrid;
        }

        private object GetStaticResource(string key)
        {
            // Looks in page resources first, then falls back to application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
