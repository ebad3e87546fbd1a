using System;
using System.Linq;
using sApp.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;


using sApp.ViewModels;
using sApp.Models;
using sApp.Favorite;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_OrderListView : ContentPage
    {
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;

        public JalmeBex_Client_OrderViewModel VmJalmeBex_Client_OrderViewModel { get; set; }

        public JalmeBex_Client_OrderListView()
        {
            // The navigation bar is hidden before InitializeComponent builds the content.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // The view model comes from DependencyService, so the page shares whatever instance is
            // registered there and is null if none is.
            VmJalmeBex_Client_OrderViewModel = DependencyService.Get<JalmeBex_Client_OrderViewModel>();
            BindingContext = VmJalmeBex_Client_OrderViewModel;
        }

        void ReceiveOrderTabView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an JalmeBex_T_ReceiveOrder, otherwise this cast
            // throws.
            var item =
                (JalmeBex_T_ReceiveOrder)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    // FirstOrDefault's predicate flips IsDisplayExtra on the first item with this
                    // Id and returns true, so it stops there and that item becomes
                    // SelectedReceiveItem; with no match nothing toggles and the selection becomes
                    // null.
                    VmJalmeBex_Client_OrderViewModel.SelectedReceiveItem = VmJalmeBex_Client_OrderViewModel.ReceiveItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        // Each tap inverts the flag, so a second tap on the same order hides its
                        // extras again; caption and colour follow the new value.
                        c.IsDisplayExtra = (!c.IsDisplayExtra);
                        if (c.IsDisplayExtra == true)
                        {
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                // Long press, double tap and any other gesture leave selection and markers
                // unchanged.
                case GestureType.LongPress:
                case GestureType.DoubleTap:
                default:
                    break;
            }
        }

        void ReuturnOrderTabView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item =
                (JalmeBex_T_ReturnOrder)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    // Same toggle-and-select as for received orders, applied to ReturnItems and
                    // SelectedReturnItem.
                    VmJalmeBex_Client_OrderViewModel.SelectedReturnItem = VmJalmeBex_Client_OrderViewModel.ReturnItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = (!c.IsDisplayExtra);
                        if (c.IsDisplayExtra == true)
                        {
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                case GestureType.LongPress:
                case GestureType.DoubleTap:
                default:
                    break;
            }
        }

        void GesturesContentView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }

        private void InitializeComponent()
        {
            var loadDataOnAppearing = new Corcav.Behaviors.EventToCommand();
            loadDataOnAppearing.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            loadDataOnAppearing.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var pageBehaviors = new Corcav.Behaviors.BehaviorCollection();
            pageBehaviors.Add(loadDataOnAppearing);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, pageBehaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Order status strip (hidden)
            var statusLayout = new StackLayout
            {
                HeightRequest = 72d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3d),
                IsVisible = false
            };
            Grid.SetRow(statusLayout, 1);

            var statusRefreshView = new RefreshView();

            ItemsListView2 = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 }
            };
            ItemsListView2.SetBinding(ItemsView.ItemsSourceProperty, new Binding("OrderStatusItems"));

            var orderStatusTemplate = new DataTemplate();
            var orderStatusTemplateLoader = new OrderStatusItemTemplate
            {
                parentValues = new object[] { orderStatusTemplate, ItemsListView2, statusRefreshView, statusLayout, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)orderStatusTemplate).LoadTemplate = orderStatusTemplateLoader.LoadDataTemplate;
            ItemsListView2.ItemTemplate = orderStatusTemplate;

            statusRefreshView.Content = ItemsListView2;
            statusLayout.Children.Add(statusRefreshView);
            rootGrid.Children.Add(statusLayout);

            // Search bar
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            txtSearchBar = new SearchBar
            {
                Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                Placeholder = "Tìm đơn hàng"
            };
            Grid.SetColumn(txtSearchBar, 0);
            searchGrid.Children.Add(txtSearchBar);
            rootGrid.Children.Add(searchGrid);

            // Order list
            var ordersRefreshView = new RefreshView();
            Grid.SetRow(ordersRefreshView, 3);
            ordersRefreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));
            ordersRefreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 }
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

            var orderTemplate = new DataTemplate();
            var orderTemplateLoader = new bdd
            {
                parentValues = new object[] { orderTemplate, ItemsListView, ordersRefreshView, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)orderTemplate).LoadTemplate = orderTemplateLoader.LoadDataTemplate;
            ItemsListView.ItemTemplate = orderTemplate;

            ordersRefreshView.Content = ItemsListView;
            rootGrid.Children.Add(ordersRefreshView);

            Content = rootGrid;
        }

        private sealed partial class OrderStatusItemTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_Client_OrderListView root;
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
