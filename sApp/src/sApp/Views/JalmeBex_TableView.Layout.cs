/*
 * Builds the page in code: a header, a pull-to-refresh list and an add button, all bound to
 * view-model commands, with data loading on each Appearing.
 */
using System;
using Corcav.Behaviors;
using Xamarin.Forms;

using elviZo.ViewModels;

namespace sApp.Views
{
    public partial class JalmeBex_TableView : ContentPage
    {
        private Grid grdAll;
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Danh mục bàn";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataForEditCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)FindResource("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)FindResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            header.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Danh mục bàn",
                Margin = new Thickness(9),
                Style = (Style)FindResource("LargeLabelStyle2"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            grdAll.Children.Add(header);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataForEditCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footer = new Grid { Margin = new Thickness(9) };
            Grid.SetRow(footer, 2);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame
            {
                Style = (Style)FindResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            addFrame.GestureRecognizers.Add(addTap);

            var addContent = new StackLayout
            {
                Style = (Style)FindResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIcon = new Label
            {
                Style = (Style)FindResource("IconLabel14"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIcon.SetBinding(Label.TextProperty, new Binding { Source = IconFont.PlusBox });
            addContent.Children.Add(addIcon);

            var addLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)FindResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addContent.Children.Add(addLabel);

            addFrame.Content = addContent;
            footer.Children.Add(addFrame);
            grdAll.Children.Add(footer);

            Content = grdAll;
        }

        private static object FindResource(string key)
        {
            // Looks only in the application's resource dictionary, not in page-level resources.
            return Application.Current.Resources[key];
        }
    }
}
