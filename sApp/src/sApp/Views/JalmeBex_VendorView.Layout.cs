/*
 * Builds the vendor list page in code, with a back button, a search box, a pull-to-refresh item
 * list and an add button. Each control binds to a command or property on the page's binding
 * context, and LoadDataCommand runs on Appearing and on refresh.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Syncfusion.DataSource.Extensions;
using XLabs.Forms;
using Syncfusion.SfDataGrid.XForms;
using sApp.Favorite;

namespace sApp.Views
{
    public partial class JalmeBex_VendorView : ContentPage
    {
        #region ================================[Khai báo]================================
        private Grid grdAll;
        private SearchBar txtSearchBar;
        private CollectionView ItemsListView;
        #endregion

        #region ================================[Private function]================================
        /// <summary>
        /// Looks the key up in app-level resources only, so a style defined solely on this page
        /// would not be found.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Danh mục sản phẩm";

            var appearingBehavior = new Corcav.Behaviors.EventToCommand();
            appearingBehavior.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(appearingBehavior);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)FindResource("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);

            var backButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)FindResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            backButton.SetBinding(Button.CommandProperty, "CloseCommand");
            headerLayout.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Danh mục nhà cung cấp",
                Margin = new Thickness(9),
                Style = (Style)FindResource("LargeLabelStyle2"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            headerLayout.Children.Add(titleLabel);
            grdAll.Children.Add(headerLayout);

            txtSearchBar = new SearchBar
            {
                Style = (Style)FindResource("MediumGrayLabelStyle"),
                Placeholder = "Tìm nhà cung cấp"
            };
            Grid.SetRow(txtSearchBar, 1);
            txtSearchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            grdAll.Children.Add(txtSearchBar);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footerGrid = new Grid
            {
                Margin = new Thickness(9)
            };
            Grid.SetRow(footerGrid, 3);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame
            {
                Style = (Style)FindResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addLayout = new StackLayout
            {
                Style = (Style)FindResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIconLabel = new Label
            {
                Style = (Style)FindResource("IconLabel14"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIconLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.PlusBox });
            addLayout.Children.Add(addIconLabel);

            var addTextLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)FindResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addLayout.Children.Add(addTextLabel);

            addFrame.Content = addLayout;
            footerGrid.Children.Add(addFrame);
            grdAll.Children.Add(footerGrid);

            Content = grdAll;
        }
        #endregion
    }
}
