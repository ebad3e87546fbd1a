/*
 * Builds the product-picker page in code, binding its header, search bar, refreshable product list
 * and footer button to a new view model that reloads stock whenever the page appears.
 */
namespace sApp.Views
{
	using System;
	using Corcav.Behaviors;
	using sApp.Favorite;
	using sApp.ViewModels;
	using Syncfusion.XForms.BadgeView;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;

    public partial class JalmeBex_ProductChooseView : ContentPage
  {
		private Grid grdAll;
		private SearchBar txtSearchBar;
		private CollectionView ItemsListView;

		private void InitializeComponent() {
			grdAll = new Grid();
			txtSearchBar = new SearchBar();
			ItemsListView = new CollectionView();

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("grdAll", grdAll);
			if (grdAll.StyleId == null) grdAll.StyleId = "grdAll";
			nameScope.RegisterName("txtSearchBar", txtSearchBar);
			if (txtSearchBar.StyleId == null) txtSearchBar.StyleId = "txtSearchBar";
			nameScope.RegisterName("ItemsListView", ItemsListView);
			if (ItemsListView.StyleId == null) ItemsListView.StyleId = "ItemsListView";

			SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
			SetBinding(IsBusyProperty, new Binding("IsBusy"));
			Title = "Chọn sản phẩm";
			BindingContext = new JalmeBex_ProductViewModel();

			var appearingCommand = new EventToCommand();
			appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
			appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadProductInStockCommand"));
			var behaviors = new BehaviorCollection();
			behaviors.Add(appearingCommand);
			SetValue(Interaction.BehaviorsProperty, behaviors);

			grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Header bar
			var headerLayout = new StackLayout();
			Grid.SetRow(headerLayout, 0);
			headerLayout.BackgroundColor = Resource<Color>("PrimaryColor");

			var headerGrid = new Grid { Margin = new Thickness(9) };
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var backButton = new Button();
			Grid.SetColumn(backButton, 0);
			backButton.Text = IconFont.ArrowLeft;
			backButton.Style = Resource<Style>("IconButtonPrimary24");
			backButton.TextColor = Color.White;
			backButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
			backButton.VerticalOptions = LayoutOptions.CenterAndExpand;
			headerGrid.Children.Add(backButton);

			var titleLabel = new Label();
			Grid.SetColumn(titleLabel, 1);
			titleLabel.Text = "Chọn sản phẩm";
			titleLabel.Style = Resource<Style>("LargeLabelStyle");
			titleLabel.TextColor = Resource<Color>("SecondaryTextColor");
			titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			titleLabel.HorizontalTextAlignment = TextAlignment.Start;
			titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			headerGrid.Children.Add(titleLabel);

			var cartBadge = new SfBadgeView();
			Grid.SetColumn(cartBadge, 3);
			cartBadge.HorizontalOptions = LayoutOptions.End;
			cartBadge.VerticalOptions = LayoutOptions.Center;
			cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("AddCartQuantity"));
			var cartTap = new TapGestureRecognizer();
			cartTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GotoCartCommand"));
			cartBadge.GestureRecognizers.Add(cartTap);

			var cartLabel = new Label();
			cartLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
			cartLabel.TextColor = Resource<Color>("SecondaryTextColor");
			cartLabel.Style = Resource<Style>("IconLabel19");
			cartLabel.HorizontalOptions = LayoutOptions.Start;
			cartLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			cartBadge.Content = cartLabel;
			headerGrid.Children.Add(cartBadge);

			headerLayout.Children.Add(headerGrid);
			grdAll.Children.Add(headerLayout);

			// Search
			Grid.SetRow(txtSearchBar, 1);
			txtSearchBar.Style = Resource<Style>("MediumGrayLabelStyle");
			txtSearchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchText"));
			txtSearchBar.Placeholder = "Tìm sản phẩm";
			grdAll.Children.Add(txtSearchBar);

			// Product list
			var refreshView = new RefreshView();
			Grid.SetRow(refreshView, 2);
			refreshView.SetBinding(RefreshView.CommandProperty, new Binding("LoadProductInStockCommand"));
			refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.TwoWay));

			Grid.SetRow(ItemsListView, 3);
			ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
			ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };

			var itemTemplate = new DataTemplate();
			var templateLoader = new ItemTemplateLoader();
			templateLoader.parentValues = new object[] { itemTemplate, ItemsListView, refreshView, grdAll, this };
			templateLoader.root = this;
			((IDataTemplate)itemTemplate).LoadTemplate = new Func<object>(templateLoader.LoadDataTemplate);
			ItemsListView.ItemTemplate = itemTemplate;

			refreshView.Content = ItemsListView;
			grdAll.Children.Add(refreshView);

			// Footer
			var footerGrid = new Grid();
			Grid.SetRow(footerGrid, 3);
			footerGrid.Margin = new Thickness(3);
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var chooseFrame = new Frame();
			Grid.SetColumn(chooseFrame, 3);
			chooseFrame.Style = Resource<Style>("FrameCardViewStyle2");
			chooseFrame.VerticalOptions = LayoutOptions.Center;
			var chooseTap = new TapGestureRecognizer();
			chooseTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseProductCommand"));
			chooseFrame.GestureRecognizers.Add(chooseTap);

			var chooseLayout = new StackLayout();
			chooseLayout.Style = Resource<Style>("CardViewStackLayoutStyle2");
			chooseLayout.Orientation = StackOrientation.Horizontal;
			chooseLayout.VerticalOptions = LayoutOptions.Center;

			var chooseIconLabel = new Label();
			chooseIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ContentSave));
			chooseIconLabel.Style = Resource<Style>("IconLabel19");
			chooseIconLabel.FontAttributes = FontAttributes.Bold;
			chooseIconLabel.HorizontalOptions = LayoutOptions.Center;
			chooseIconLabel.VerticalOptions = LayoutOptions.Center;
			chooseLayout.Children.Add(chooseIconLabel);

			var chooseTextLabel = new Label();
			chooseTextLabel.Text = "Chọn";
			chooseTextLabel.Style = Resource<Style>("MediumLabelStyle");
			chooseTextLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			chooseTextLabel.HorizontalTextAlignment = TextAlignment.Start;
			chooseTextLabel.VerticalOptions = LayoutOptions.Center;
			chooseTextLabel.VerticalTextAlignment = TextAlignment.Center;
			chooseLayout.Children.Add(chooseTextLabel);

			chooseFrame.Content = chooseLayout;
			footerGrid.Children.Add(chooseFrame);
			grdAll.Children.Add(footerGrid);

			Content = grdAll;
		}

		/// <summary>
		/// Looks up an application-wide resource; the cast throws if the stored value is not of
		/// type T.
		/// </summary>
		private static T Resource<T>(string key) {
			return (T)Application.Current.Resources[key];
		}
	}
}
