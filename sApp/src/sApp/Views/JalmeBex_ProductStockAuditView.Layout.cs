/*
 * Builds the audit page in code, binding the header scan icon, item list and footer menu and close
 * icons to one new view model.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace sApp.Views {
    public partial class JalmeBex_ProductStockAuditView : ContentPage {
        private JalmeBex_TagAsignViewModel tagAsignVM;
        private CollectionView ItemsListView;

        /// <summary>
        /// Setting BindingContext before the child views are added lets their command and item
        /// bindings inherit that view model.
        /// </summary>
        private void InitializeComponent() {
            tagAsignVM = new JalmeBex_TagAsignViewModel();
            ItemsListView = new CollectionView();

            INameScope scope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, scope);
            scope.RegisterName("tagAsignVM", tagAsignVM);
            scope.RegisterName("ItemsListView", ItemsListView);
            if (ItemsListView.StyleId == null) {
                ItemsListView.StyleId = "ItemsListView";
            }

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Kiểm kho hiện vât";
            BindingContext = tagAsignVM;

            var appearingBehavior = new EventToCommand();
            appearingBehavior.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(EventToCommand.CommandProperty, "LoadDataForAuditCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingBehavior);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(rootGrid, 1);

            var headerStack = new StackLayout {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(headerStack, 0);

            var headerGrid = new Grid {
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var titleLabel = new Label {
                Text = "Kiểm kho sản phẩm",
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var scanLabel = new Label {
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                Style = (Style)Application.Current.Resources["IconLabel28"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 3, 0)
            };
            Grid.SetColumn(scanLabel, 2);
            scanLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Qrcode));
            var scanTap = new TapGestureRecognizer();
            scanTap.SetBinding(TapGestureRecognizer.CommandProperty, "ScanTagForAuditCommand");
            scanLabel.GestureRecognizers.Add(scanTap);
            headerGrid.Children.Add(scanLabel);

            headerStack.Children.Add(headerGrid);
            rootGrid.Children.Add(headerStack);

            Grid.SetRow(ItemsListView, 1);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "CurItems");
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader {
                parentValues = new object[] { itemTemplate, ItemsListView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            ItemsListView.ItemTemplate = itemTemplate;
            rootGrid.Children.Add(ItemsListView);

            var footerStack = new StackLayout {
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"]
            };
            Grid.SetRow(footerStack, 2);

            var footerGrid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(9)
            };

            var closeLabel = new Label {
                TextColor = Color.Red,
                Style = (Style)Application.Current.Resources["IconLabel28"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeLabel, 2);
            closeLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Close));
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeLabel.GestureRecognizers.Add(closeTap);
            footerGrid.Children.Add(closeLabel);

            var actionFrame = new Frame {
                Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColorNoMargin"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(actionFrame, 0);
            var actionTap = new TapGestureRecognizer();
            actionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseStoreAuditActionCommand");
            actionFrame.GestureRecognizers.Add(actionTap);

            var actionStack = new StackLayout {
                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var menuLabel = new Label {
                Style = (Style)Application.Current.Resources["IconLabel19"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            menuLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Menu));
            actionStack.Children.Add(menuLabel);

            actionFrame.Content = actionStack;
            footerGrid.Children.Add(actionFrame);
            footerStack.Children.Add(footerGrid);
            rootGrid.Children.Add(footerStack);

            Content = rootGrid;
        }
    }
}
