/*
 * Builds the user page in code as a header with a back button, a pull-to-refresh item list and an
 * add button, all bound to a new view model whose LoadDataCommand runs on Appearing and on
 * refresh.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Xml.Serialization;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Corcav.Behaviors;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_UserView : ContentPage
	{
		private Grid grdAll;
		private CollectionView ItemsListView;

        /// <summary>
        /// Reads from application-wide resources; callers cast the result, so each key must exist
        /// there with the expected type.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Người dùng";
            BindingContext = new JalmeBex_UserViewModel();

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)FindResource("PrimaryColor")
            };
            Grid.SetRow(header, 0);

            var backButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)FindResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            backButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            header.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Người dùng",
                Style = (Style)FindResource("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.Children.Add(titleLabel);
            grdAll.Children.Add(header);

            // List
            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadDataCommand"));
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));

            ItemsListView = new CollectionView();
            ItemsListView.StyleId = "ItemsListView";
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            ItemsListView.ItemTemplate = new DataTemplate(LoadItemTemplate);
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
                Style = (Style)FindResource("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            addFrame.GestureRecognizers.Add(addTap);

            var addLayout = new StackLayout
            {
                Style = (Style)FindResource("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIcon = new Label
            {
                Style = (Style)FindResource("IconLabel19"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addLayout.Children.Add(addIcon);

            var addLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)FindResource("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addLayout.Children.Add(addLabel);

            addFrame.Content = addLayout;
            footer.Children.Add(addFrame);
            grdAll.Children.Add(footer);

            grdAll.StyleId = "grdAll";
            Content = grdAll;
        }
	}
}
