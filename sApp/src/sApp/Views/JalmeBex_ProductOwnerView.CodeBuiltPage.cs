/*
 * Builds the page in code: a header with a close button, a pull-to-refresh list bound to Items,
 * and a footer card bound to AddCommand.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductOwnerView : ContentPage
    {
        /// <summary>
        /// Both Appearing and pull-to-refresh run LoadDataCommand, and IsBusy drives the refresh
        /// spinner one-way.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = Application.Current.Resources;

            this.SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Người sở hữu";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header bar
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)resources["PrimaryColor"]
            };
            Grid.SetRow(header, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)resources["IconButtonPrimary24"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            header.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Người sở hữu",
                Style = (Style)resources["LargeLabelStyle2"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            grdAll.Children.Add(header);

            // Item list
            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 }
            };
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemDataTemplate
            {
                parentValues = new object[] { itemTemplate, ItemsListView, refreshView, grdAll, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            ItemsListView.ItemTemplate = itemTemplate;

            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            // Footer
            var footer = new Grid { Margin = new Thickness(9) };
            Grid.SetRow(footer, 2);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame
            {
                Style = (Style)resources["FrameCardViewStyle2"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addContent = new StackLayout
            {
                Style = (Style)resources["CardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIcon = new Label
            {
                Style = (Style)resources["IconLabel19"],
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addContent.Children.Add(addIcon);

            var addLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)resources["MediumLabelStyle"],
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
    }
}
