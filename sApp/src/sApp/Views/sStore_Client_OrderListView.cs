/*
 * A code-built page that shows two tabbed lists of the day's orders. InitializeComponent builds a
 * header and a swipeable tab view, and CreateOrderTab gives each tab a refreshable list bound to a
 * view-model collection path. The constructor then registers both lists by name and sets the
 * binding context from DependencyService. Every binding uses relative paths (LoadDataCommand,
 * IsBusy, ReceiveItems, ReturnItems), so they resolve only once that context is assigned.
 */
using System;
using Syncfusion.XlsIO;
using Syncfusion.DataSource;
using Syncfusion.SfDataGrid;
using sApp.Models;
using Newtonsoft.Json;
using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using ZXing.Net.Mobile.Forms;
using Xamarin.Essentials;
using System.Resources;
using Syncfusion.XForms.TabView;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_OrderListView : ContentPage
    {
        /// <summary>
        /// Both lists are created in InitializeComponent and wired into tabs by CreateOrderTab.
        /// </summary>
        private CollectionView ReceiveItemsListView;
        private CollectionView ReturnItemsListView;

        public sStore_Client_OrderListView ()
		{
			InitializeComponent ();

            // This must follow InitializeComponent, which assigns both list fields that are
            // registered here under a new name scope.
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("ReceiveItemsListView", ReceiveItemsListView);
            NameScope.GetNameScope(this).RegisterName("ReturnItemsListView", ReturnItemsListView);

            // The StyleId is set only when it is still unset, so an existing value is kept.
            if (ReceiveItemsListView.StyleId == null) ReceiveItemsListView.StyleId = "ReceiveItemsListView";
            if (ReturnItemsListView.StyleId == null) ReturnItemsListView.StyleId = "ReturnItemsListView";

            VmsStore_Client_OrderViewModel = DependencyService.Get<sStore_Client_OrderViewModel>();

            BindingContext = VmsStore_Client_OrderViewModel;
        }

        private void InitializeComponent()
        {
            ReceiveItemsListView = new CollectionView();
            ReturnItemsListView = new CollectionView();

            var appearingBehavior = new EventToCommand { EventName = "Appearing" };
            appearingBehavior.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingBehavior);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(headerLayout, 0);

            var headerLabel = new Label
            {
                Text = "Hàng giao - nhận trong ngày",
                Margin = new Thickness(8),
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            headerLayout.Children.Add(headerLabel);
            rootGrid.Children.Add(headerLayout);

            var tabView = new SfTabView
            {
                EnableSwiping = true,
                VisibleHeaderCount = -1,
                BackgroundColor = Color.White,
                DisplayMode = TabDisplayMode.Text
            };
            Grid.SetRow(tabView, 1);

            tabView.Items.Add(CreateOrderTab("Giao nhà giặt", ReceiveItemsListView, "ReceiveItems", CreateReceiveItemView));
            tabView.Items.Add(CreateOrderTab("Nhận hàng sạch", ReturnItemsListView, "ReturnItems", CreateReturnItemView));

            rootGrid.Children.Add(tabView);
            Content = rootGrid;
        }

        /// <summary>
        /// Nests the list as RefreshView, then StackLayout, then ScrollView, then AbsoluteLayout,
        /// where the ScrollView sizes proportionally to fill it. Pulling down runs LoadDataCommand.
        /// </summary>
        private SfTabItem CreateOrderTab(string title, CollectionView itemsView, string itemsPath, Func<object> loadItemTemplate)
        {
            Grid.SetRow(itemsView, 3);
            // itemsPath is the view-model property the list shows, such as "ReceiveItems".
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, itemsPath);
            itemsView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            itemsView.ItemTemplate = new DataTemplate(loadItemTemplate);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 3);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            // Because the binding is OneWay, the spinner follows IsBusy and never writes it back.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);
            refreshView.Content = itemsView;

            var itemsLayout = new StackLayout();
            Grid.SetRow(itemsLayout, 1);
            itemsLayout.Children.Add(refreshView);

            var scrollView = new ScrollView { Content = itemsLayout };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var contentLayout = new AbsoluteLayout();
            Grid.SetRow(contentLayout, 2);
            contentLayout.Children.Add(scrollView);

            return new SfTabItem
            {
                Title = title,
                TitleFontSize = 19,
                Content = contentLayout
            };
        }

        private object CreateReceiveItemView() => CreateReceiveOrderItemTemplate().CreateContent();

        /// <summary>
        /// Each item view gets a reference to this page through root.
        /// </summary>
        private object CreateReturnItemView() => new ReturnOrderItemTemplate { root = this }.LoadDataTemplate();
    }
}
