/*
 * Builds in code a page with a header, a pull-to-refresh list and a close/add footer, all bound to
 * view-model commands; LoadDataCommand runs when the page appears and on refresh.
 */
using System;
using Corcav.Behaviors;
using sApp.Favorite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_BorrowPurposeView : ContentPage
    {
        private Grid grdAll;
        private CollectionView ItemsListView;

        public JalmeBex_BorrowPurposeView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Danh mục đơ vị";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid { StyleId = "grdAll" };
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                BackgroundColor = (Color)GetStaticResource("PrimaryColor")
            };
            Grid.SetRow(header, 0);
            var headerLabel = new Label
            {
                Text = "Danh mục mục đích mượn",
                Style = (Style)GetStaticResource("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(headerLabel);
            grdAll.Children.Add(header);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView
            {
                StyleId = "ItemsListView",
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 }
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            ItemsListView.ItemTemplate = new DataTemplate(CreateItemTemplate);
            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footer = new Grid { Margin = new Thickness(9) };
            Grid.SetRow(footer, 2);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeLabel = new Label
            {
                Text = IconFont.Close,
                Style = (Style)GetStaticResource("IconLabelCloseB"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeLabel, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeLabel.GestureRecognizers.Add(closeTap);
            footer.Children.Add(closeLabel);

            var addFrame = new Frame
            {
                Style = (Style)GetStaticResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addStack = new StackLayout
            {
                Style = (Style)GetStaticResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var addIcon = new Label
            {
                Style = (Style)GetStaticResource("IconLabel19"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addStack.Children.Add(addIcon);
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
            footer.Children.Add(addFrame);
            grdAll.Children.Add(footer);

            Content = grdAll;
        }

        /// <summary>
        /// Checks the page's own resources first, then falls back to the application-wide
        /// resources.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
