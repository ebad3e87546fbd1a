/*
 * Builds the purchase-order edit page in code and binds its vendor, cart, items and taps to the
 * binding context.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace sApp.Views {
	public partial class JalmeBex_PurchaseOrderEditView : ContentPage {

		private void InitializeComponent() {
			SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
			SetBinding(IsBusyProperty, "IsBusy");
			Title = "Chỉnh sửa đơn hàng mua";

			var appearingCommand = new EventToCommand();
			appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
			appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadEditDataCommand");
			SetValue(Interaction.BehaviorsProperty, new BehaviorCollection { appearingCommand });

			grdAll = new Grid {
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// Header
			var headerLayout = new StackLayout {
				BackgroundColor = (Color)FindStaticResource("PrimaryColor")
			};
			Grid.SetRow(headerLayout, 0);
			headerLayout.Children.Add(new Label {
				Text = "Chỉnh sửa đơn hàng",
				Margin = new Thickness(9),
				Style = (Style)FindStaticResource("LargeLabelStyle2"),
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			});
			grdAll.Children.Add(headerLayout);

			// Vendor information
			var vendorGrid = new Grid {
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			Grid.SetRow(vendorGrid, 1);

			var vendorTitleLayout = new StackLayout { Margin = new Thickness(0, 3, 0, 0) };
			Grid.SetRow(vendorTitleLayout, 0);
			var vendorTitle = new Label {
				Text = "Thông tin nhà cung cấp",
				Margin = new Thickness(3),
				Style = (Style)FindStaticResource("LargeLabelStyle"),
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow(vendorTitle, 0);
			vendorTitleLayout.Children.Add(vendorTitle);
			vendorGrid.Children.Add(vendorTitleLayout);

			var vendorFrame = new Frame { Style = (Style)FindStaticResource("FrameCardViewStyle") };
			Grid.SetRow(vendorFrame, 1);

			var vendorContentGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			var vendorDetailsLayout = new StackLayout();
			Grid.SetColumn(vendorDetailsLayout, 0);

			var vendorNameLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			var accountIcon = new Label {
				Style = (Style)FindStaticResource("IconLabel19"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			accountIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Account));
			vendorNameLayout.Children.Add(accountIcon);
			var vendorName = new Label {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			vendorName.SetBinding(Label.TextProperty, "VendorForEdit.Name");
			vendorNameLayout.Children.Add(vendorName);
			vendorDetailsLayout.Children.Add(vendorNameLayout);

			var vendorPhoneLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			var phoneIcon = new Label {
				Style = (Style)FindStaticResource("IconLabel19"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			phoneIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Phone));
			vendorPhoneLayout.Children.Add(phoneIcon);
			var vendorPhone = new Label {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			vendorPhone.SetBinding(Label.TextProperty, "VendorForEdit.Phone");
			vendorPhoneLayout.Children.Add(vendorPhone);
			vendorDetailsLayout.Children.Add(vendorPhoneLayout);
			vendorContentGrid.Children.Add(vendorDetailsLayout);

			var addVendorIcon = new Label {
				Margin = new Thickness(0, 0, 9, 0),
				TextColor = (Color)FindStaticResource("PrimaryColor"),
				Style = (Style)FindStaticResource("IconLabel39"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(addVendorIcon, 1);
			addVendorIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
			var addVendorTap = new TapGestureRecognizer();
			addVendorTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddVendorCommand");
			addVendorIcon.GestureRecognizers.Add(addVendorTap);
			vendorContentGrid.Children.Add(addVendorIcon);

			vendorFrame.Content = vendorContentGrid;
			vendorGrid.Children.Add(vendorFrame);
			grdAll.Children.Add(vendorGrid);

			// Product list title with cart badge
			var productTitleLayout = new StackLayout {
				Margin = new Thickness(0, 3, 0, 0),
				Orientation = StackOrientation.Horizontal
			};
			Grid.SetRow(productTitleLayout, 2);
			productTitleLayout.Children.Add(new Label {
				Text = "Danh sách sản phẩm",
				Margin = new Thickness(3),
				Style = (Style)FindStaticResource("LargeLabelStyle"),
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			});

			var cartBadge = new SfBadgeView {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, "EditCartQuantity");
			var cartIcon = new Label {
				TextColor = (Color)FindStaticResource("PrimaryColor"),
				Style = (Style)FindStaticResource("IconLabel19"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			cartIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
			cartBadge.Content = cartIcon;
			productTitleLayout.Children.Add(cartBadge);
			grdAll.Children.Add(productTitleLayout);

			// Search bar with add product
			var searchFrame = new Frame { Style = (Style)FindStaticResource("FrameCardViewStyleNoColor") };
			Grid.SetRow(searchFrame, 3);

			var searchGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			txtSearchBar = new SearchBar {
				Placeholder = "Tìm sản phẩm",
				FontSize = 13
			};
			Grid.SetColumn(txtSearchBar, 0);
			searchGrid.Children.Add(txtSearchBar);

			var addProductIcon = new Label {
				Margin = new Thickness(0, 0, 9, 0),
				TextColor = (Color)FindStaticResource("PrimaryColor"),
				Style = (Style)FindStaticResource("IconLabel39"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(addProductIcon, 1);
			addProductIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Plus));
			var addProductTap = new TapGestureRecognizer();
			addProductTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductCommand");
			addProductIcon.GestureRecognizers.Add(addProductTap);
			searchGrid.Children.Add(addProductIcon);

			searchFrame.Content = searchGrid;
			grdAll.Children.Add(searchFrame);

			// Detail items
			var detailGrid = new Grid {
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			Grid.SetRow(detailGrid, 4);

			ItemsListView = new ListView(ListViewCachingStrategy.RecycleElement) {
				HasUnevenRows = true
			};
			Grid.SetRow(ItemsListView, 0);
			ItemsListView.SetBinding(ListView.ItemsSourceProperty, "DetailItems");

			var detailItemTemplate = new DataTemplate();
			var detailItemTemplateLoader = new DetailItemTemplate {
				parentValues = new object[] { detailItemTemplate, ItemsListView, detailGrid, grdAll, this },
				root = this
			};
			((IDataTemplate)detailItemTemplate).LoadTemplate = detailItemTemplateLoader.LoadDataTemplate;
			ItemsListView.ItemTemplate = detailItemTemplate;
			detailGrid.Children.Add(ItemsListView);

			var detailFooterGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
				}
			};
			Grid.SetRow(detailFooterGrid, 1);
			detailGrid.Children.Add(detailFooterGrid);
			grdAll.Children.Add(detailGrid);

			// Bottom bar
			var bottomGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				Margin = new Thickness(3, 3, 3, 9)
			};
			Grid.SetRow(bottomGrid, 5);

			var menuIcon = new Label {
				TextColor = (Color)FindStaticResource("PrimaryTextColor"),
				Style = (Style)FindStaticResource("IconLabel28"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(menuIcon, 0);
			menuIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Menu));
			var chooseActionTap = new TapGestureRecognizer();
			chooseActionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseEditActionCommand");
			menuIcon.GestureRecognizers.Add(chooseActionTap);
			bottomGrid.Children.Add(menuIcon);

			var closeButton = new Button {
				Text = IconFont.Close,
				Style = (Style)FindStaticResource("IconButtonPrimary29"),
				TextColor = Color.Red,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(closeButton, 3);
			closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
			bottomGrid.Children.Add(closeButton);
			grdAll.Children.Add(bottomGrid);

			Content = grdAll;
		}

		/// <summary>
		/// Looks keys up only in application-level resources, so each style must already be
		/// registered there.
		/// </summary>
		private static object FindStaticResource(string key) {
			return Application.Current.Resources[key];
		}
	}
}
