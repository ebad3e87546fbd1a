/*
 * Builds the maintenance-phase page in code: a new view model becomes the binding context, its
 * LoadDataCommand runs on Appearing and pull-to-refresh, and its Items fill the list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using Corcav.Behaviors;
using elviZo.ViewModels;
using elviZo.Models;

namespace sApp.Views
{
    public partial class JalmeBex_MaintainPhaseView : ContentPage
    {
        private JalmeBex_MaintainPhaseViewModel maintainphaseVM;
        private Grid grdAll;
        /// <summary>
        /// Also registered as "ItemsListView" in a name scope that InitializeComponent sets on this
        /// page.
        /// </summary>
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            maintainphaseVM = new JalmeBex_MaintainPhaseViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Đợt bảo trì linh kiện";
            BindingContext = maintainphaseVM;

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            grdAll.StyleId = "grdAll";
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout();
            Grid.SetRow(header, 0);
            header.Orientation = StackOrientation.Horizontal;
            header.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];

            var backButton = new Button();
            backButton.Text = IconFont.ArrowLeft;
            backButton.Style = (Style)Application.Current.Resources["IconButtonPrimary24"];
            backButton.TextColor = Color.White;
            backButton.SetBinding(Button.CommandProperty, "CloseCommand");
            backButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            header.Children.Add(backButton);

            var titleLabel = new Label();
            titleLabel.Text = "Đợt bảo trì sản phẩm";
            titleLabel.Style = (Style)Application.Current.Resources["LargeLabelStyle2"];
            titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            header.Children.Add(titleLabel);

            grdAll.Children.Add(header);

            var refreshView = new RefreshView();
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, "LoadDataCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            ItemsListView = new CollectionView();
            ItemsListView.StyleId = "ItemsListView";
            Grid.SetRow(ItemsListView, 3);
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ItemsListView", ItemsListView);
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            ItemsListView.ItemTemplate = new DataTemplate(new PhaseItemTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);

            refreshView.Content = ItemsListView;
            grdAll.Children.Add(refreshView);

            var footer = new Grid();
            Grid.SetRow(footer, 2);
            footer.Margin = new Thickness(9);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame();
            Grid.SetColumn(addFrame, 3);
            addFrame.Style = (Style)Application.Current.Resources["FrameCardViewStyle2"];
            addFrame.VerticalOptions = LayoutOptions.Center;

            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addLayout = new StackLayout();
            addLayout.Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"];
            addLayout.Orientation = StackOrientation.Horizontal;
            addLayout.VerticalOptions = LayoutOptions.Center;

            var addIcon = new Label();
            addIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addIcon.Style = (Style)Application.Current.Resources["IconLabel19"];
            addIcon.FontAttributes = FontAttributes.Bold;
            addIcon.HorizontalOptions = LayoutOptions.Center;
            addIcon.VerticalOptions = LayoutOptions.Center;
            addLayout.Children.Add(addIcon);

            var addLabel = new Label();
            addLabel.Text = "Thêm";
            addLabel.Style = (Style)Application.Current.Resources["MediumLabelStyle"];
            addLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            addLabel.HorizontalTextAlignment = TextAlignment.Start;
            addLabel.VerticalOptions = LayoutOptions.Center;
            addLabel.VerticalTextAlignment = TextAlignment.Center;
            addLayout.Children.Add(addLabel);

            addFrame.Content = addLayout;
            footer.Children.Add(addFrame);
            grdAll.Children.Add(footer);

            Content = grdAll;
        }
	}
}
