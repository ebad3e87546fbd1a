/*
 * Shows a client's orders on a page whose layout is built in code, with a view model taken from
 * DependencyService as its binding context. The search bar, the hidden status strip and the order
 * list all bind to that view model's properties and commands, and both Appearing and
 * pull-to-refresh run LoadDataCommand. Tapping a receive or return order flips that order's
 * IsDisplayExtra flag and sets its checkbox icon and colour to match. CreateOrderItemView builds a
 * card whose background binds to ChosenColor and whose action row is shown only while
 * IsDisplayExtra is true, so on such a card a tap both tints it and reveals its four actions.
 */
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
        /// <summary>
        /// Horizontal status list that InitializeComponent fills from OrderStatusItems.
        /// </summary>
        private CollectionView ItemsListView2;
        private SearchBar txtSearchBar;
        /// <summary>
        /// Main order list; action buttons take their commands from its BindingContext, so it must
        /// be assigned before CreateActionFrame runs.
        /// </summary>
        private CollectionView ItemsListView;

        public JalmeBex_Client_OrderViewModel VmJalmeBex_Client_OrderViewModel { get; set; }

        public JalmeBex_Client_OrderListView()
        {
            // Set before the layout is built so the page shows no navigation bar when it is pushed
            // onto a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // DependencyService.Get returns the registered instance (a shared one by default); the
            // bindings created in InitializeComponent resolve once it becomes the BindingContext
            // below.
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
                    // FirstOrDefault's predicate is used for its side effect: it runs on the first
                    // order with the tapped Id, toggles it and returns true, so only that one
                    // order changes and becomes the selection. If no Id matches, the selection is
                    // set to null. Example: an order with IsDisplayExtra false becomes true, gets
                    // the marked checkbox and Wheat; a second tap puts it back to blank and White.
                    VmJalmeBex_Client_OrderViewModel.SelectedReceiveItem = VmJalmeBex_Client_OrderViewModel.ReceiveItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        // The card binds its action row's visibility to this flag and its
                        // background to ChosenColor, so these assignments are what open or close
                        // the actions.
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
                // Long press and double tap are accepted but leave every order unchanged.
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
                    // Same toggle as the receive handler, applied to ReturnItems and
                    // SelectedReturnItem; the sender's BindingContext must be a
                    // JalmeBex_T_ReturnOrder or the cast throws.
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

        // Builds one order card: summary on top, action buttons below, then a separator line
        private View CreateOrderItemView()
        {
            // The card reports these three gesture types to its GestureRecognized handler.
            var interests = new GestureCollection
            {
                CreateGestureInterest(GestureType.SingleTap),
                CreateGestureInterest(GestureType.LongPress),
                CreateGestureInterest(GestureType.DoubleTap)
            };

            // Row 0 holds the summary frame and takes the remaining height; row 1 holds the action
            // buttons and sizes to them.
            var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Kept hidden; it carries the bound Id inside the card without displaying it.
            var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");

            var summaryLayout = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
            summaryLayout.Children.Add(idLabel);
            summaryLayout.Children.Add(CreateInfoRow("Bàn phục vụ", "TableName"));
            summaryLayout.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));
            summaryLayout.Children.Add(CreateInfoRow("Thời gian đặt", "OrderDateEx"));
            summaryLayout.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

            var summaryFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            summaryFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            summaryFrame.Content = new StackLayout { Children = { summaryLayout } };
            Grid.SetRow(summaryFrame, 0);
            mainGrid.Children.Add(summaryFrame);

            // One auto-height row per button, in the order view, edit, pay, cancel; only cancel
            // overrides the icon colour with red.
            var actionsGrid = new Grid { BackgroundColor = Color.Transparent };
            for (int i = 0; i < 4; i++)
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            Grid.SetRow(actionsGrid, 1);

            actionsGrid.Children.Add(CreateActionFrame(0, "BindingContext.ViewDetailCommand", IconFont.ViewList, "Xem lại"));
            actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", IconFont.Pen, "Chỉnh sửa"));
            actionsGrid.Children.Add(CreateActionFrame(2, "BindingContext.PrintCommand", IconFont.Lifebuoy, "Thanh toán"));
            actionsGrid.Children.Add(CreateActionFrame(3, "BindingContext.DeleteCommand", IconFont.Delete, "Hủy", Color.Red));
            mainGrid.Children.Add(actionsGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3, 0, 0, 0)
            };

            var itemView = new GesturesContentView
            {
                Content = new StackLayout { Children = { mainGrid, separator } }
            };
            // With ExcludeChildren false, gestures on the inner frames still reach the card.
            itemView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            itemView.GestureRecognized += GesturesContentView_GestureRecognized;
            itemView.SetValue(Gestures.InterestsProperty, interests);
            return itemView;
        }

        /// <summary>
        /// GestureInterest exposes its type as a bindable property, so it is set through SetValue.
        /// </summary>
        private static GestureInterest CreateGestureInterest(GestureType gestureType)
        {
            var interest = new GestureInterest();
            interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
            return interest;
        }

        /// <summary>
        /// Builds a two-column row: a fixed caption in an auto-width column on the left, and on the
        /// right a label that fills the rest and is bound to valuePath on the item.
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            grid.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Style = FindStyle("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            Grid.SetColumn(valueLabel, 1);
            grid.Children.Add(valueLabel);

            return grid;
        }

        /// <summary>
        /// The tap binding captures the current ItemsListView as its source, and the path starts
        /// with BindingContext, so the command is looked up on the list's context (the page's view
        /// model) rather than on the order item. Example: row 2 with BindingContext.PrintCommand
        /// gives the Thanh toán button.
        /// </summary>
        private Frame CreateActionFrame(int row, string commandPath, string icon, string caption, Color? iconColor = null)
        {
            var frame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(frame, row);

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);

            var iconLabel = new Label
            {
                Style = FindStyle("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding to "." on the icon string itself makes the label text exactly that glyph
            // string.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var content = new StackLayout
            {
                Style = FindStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };
            content.Children.Add(iconLabel);
            content.Children.Add(captionLabel);

            frame.Content = new StackLayout { Children = { content } };
            return frame;
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's; returns null when the key
        /// is found in neither or its value is not a Style, and callers then keep the default
        /// style.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
        /// <summary>
        /// Builds the whole layout in code: an Appearing behavior that runs LoadDataCommand, and a
        /// four-row grid whose row 0 stays empty, row 1 holds the hidden status list, row 2 the
        /// search bar and row 3 the order list inside a RefreshView. The RefreshView runs
        /// LoadDataCommand and shows its spinner while IsBusy is true. The search bar's style uses
        /// the application resource indexer, which throws if the key is absent. Item templates are
        /// produced lazily by loader objects through IDataTemplate.LoadTemplate.
        /// </summary>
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
            var orderTemplateLoader = new OrderItemTemplateLoader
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
            /// <summary>
            /// Holds the objects handed over at construction: the template, status list, refresh
            /// view, strip layout, root grid and page.
            /// </summary>
            internal object[] parentValues;
            internal JalmeBex_Client_OrderListView root;
            /// <summary>
            /// Every status item is built by the page's own LoadDataTemplate.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
