/*
 * Builds the stock page's visual tree in code: a header with a back button bound to CloseCommand
 * and a title, above a two-tab SfTabView whose tabs each hold a grouped SfListView.
 * InitializeComponent registers page resources first, then reads colors and styles through
 * GetStaticResource and GetStyle, which check the page dictionary before the application one.
 * CreateStockTab binds each list to a view-model collection path and groups it by ProductKindName.
 * CreateStockItemView assembles a gesture-aware card from CreateStockInfoRow and
 * CreateStockActionFrame. Every binding resolves against the page's BindingContext, where IsBusy
 * drives both the page busy state and pull-to-refresh.
 */
using System;
using System.Collections.Generic;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockView : ContentPage
    {
        /// <summary>
        /// Header grid with four columns: the back button goes in Auto column 0 and the title in
        /// star column 1, while the two trailing Auto columns receive no children here.
        /// </summary>
        private Grid stkGroupHeight;
        private SfListView InputListView;
        private SfListView SaleListView;

        /// <summary>
        /// Page resources are added before any lookup so the helpers can find them; PrimaryColor,
        /// WhiteTextColor and the named styles are not among them and resolve from the application
        /// dictionary. The tab font OnIdiom is created once and shared by both tabs, giving 19 on a
        /// phone and 29 on a tablet.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Kho hàng";

            var tabSizeOnDevice = new OnIdiom<double> { Phone = 19d, Tablet = 29d };

            Resources.Add("FontFamilyName", new OnPlatform<string>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { Device.Android }, Value = "Arial.ttf" },
                    new On { Platform = new List<string> { Device.iOS }, Value = "Samantha.ttf" }
                }
            });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { Device.Android }, Value = 14d },
                    new On { Platform = new List<string> { Device.iOS }, Value = 12d }
                }
            });
            Resources.Add("TabSizeOnDevice", tabSizeOnDevice);
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { Device.Android }, Value = 14d },
                    new On { Platform = new List<string> { Device.iOS }, Value = 12d }
                }
            });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add(new ResourceDictionary { { "BoolInverse", new BoolToInverseConverter() } });

            var rootGrid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto"),
                BackgroundColor = (Color)GetStaticResource("PrimaryColor")
            };

            var headerStack = new StackLayout
            {
                BackgroundColor = (Color)GetStaticResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerStack, 0);

            stkGroupHeight = new Grid
            {
                StyleId = "stkGroupHeight",
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            stkGroupHeight.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stkGroupHeight.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            stkGroupHeight.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            stkGroupHeight.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)GetStaticResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            Grid.SetColumn(closeButton, 0);
            stkGroupHeight.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Kho hàng",
                Style = (Style)GetStaticResource("LargeLabelStyle2"),
                TextColor = (Color)GetStaticResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            stkGroupHeight.Children.Add(titleLabel);

            headerStack.Children.Add(stkGroupHeight);
            rootGrid.Children.Add(headerStack);

            var tabView = new SfTabView
            {
                BackgroundColor = (Color)GetStaticResource("WhiteTextColor"),
                Margin = new Thickness(0d, 0d, 0d, -9d),
                EnableSwiping = true,
                VisibleHeaderCount = 2,
                DisplayMode = TabDisplayMode.Text,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Color = (Color)GetStaticResource("PrimaryColor"),
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 2d
                }
            };
            Grid.SetRow(tabView, 1);

            InputListView = new SfListView { StyleId = "InputListView" };
            SaleListView = new SfListView { StyleId = "SaleListView" };

            tabView.Items.Add(CreateStockTab("Tồn kho", InputListView, "InputItems", LoadInputGroupHeaderTemplate, LoadInputItemTemplate, tabSizeOnDevice));
            tabView.Items.Add(CreateStockTab("Lắp đặt", SaleListView, "SaleItems", LoadSaleGroupHeaderTemplate, LoadSaleItemTemplate, tabSizeOnDevice));

            rootGrid.Children.Add(tabView);
            Content = rootGrid;
        }

        /// <summary>
        /// Wraps one list in refresh, scroll and absolute layouts, so both tabs share identical
        /// plumbing and differ only in title, collection path and template loaders.
        /// </summary>
        private SfTabItem CreateStockTab(string title, SfListView listView, string itemsPath, Func<object> loadGroupHeader, Func<object> loadItem, OnIdiom<double> tabSizeOnDevice)
        {
            // The path is resolved against the inherited page BindingContext, so "InputItems" or
            // "SaleItems" must exist on that object.
            listView.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
            listView.AllowGroupExpandCollapse = true;
            listView.AutoFitMode = AutoFitMode.DynamicHeight;
            listView.IsStickyGroupHeader = true;

            // Each tab gets its own DataSource, so grouping state is not shared between the two
            // lists; together with the settings above, groups collapse on tap and their headers
            // stay pinned while scrolling.
            var dataSource = new DataSource();
            dataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "ProductKindName" });
            listView.DataSource = dataSource;
            // DataTemplate with a factory calls the loader each time a header or row is realized,
            // so every one gets its own view instance.
            listView.GroupHeaderTemplate = new DataTemplate(loadGroupHeader);
            listView.ItemTemplate = new DataTemplate(loadItem);

            var refreshView = new RefreshView { Content = listView };
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshStockDataCommand");
            // OneWay keeps the spinner following IsBusy without the control writing its state back
            // to the view model.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            var listStack = new StackLayout { BackgroundColor = (Color)GetStaticResource("SecondaryColor") };
            listStack.Children.Add(refreshView);

            var scrollView = new ScrollView { Content = listStack };
            // The position 0,0 is absolute, and the proportional width and height of 1 make the
            // scroll view fill the whole AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var tabContent = new AbsoluteLayout
            {
                BackgroundColor = Color.FromRgb(229, 229, 229),
                Margin = new Thickness(0d, 0d, 0d, -9d)
            };
            Grid.SetRow(tabContent, 1);
            tabContent.Children.Add(scrollView);

            return new SfTabItem
            {
                Title = title,
                TitleFontSize = tabSizeOnDevice,
                SelectionColor = (Color)GetStaticResource("PrimaryColor"),
                TitleFontColor = (Color)GetStaticResource("GrayColor"),
                Content = tabContent
            };
        }

        /// <summary>
        /// Page entries win over application entries with the same key; callers cast the result
        /// directly, so the key must exist in one of the two dictionaries with the expected type.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

		private View CreateStockItemView()
		{
			// The InStockListView_GestureRecognized handler is attached here, and the Interests
			// collection below limits it to long press, double tap and single tap.
			GesturesContentView itemView = new GesturesContentView
			{
				ExcludeChildren = false
			};
			itemView.GestureRecognized += InStockListView_GestureRecognized;
			GestureCollection interests = new GestureCollection();
			interests.Add(new GestureInterest { GestureType = GestureType.LongPress });
			interests.Add(new GestureInterest { GestureType = GestureType.DoubleTap });
			interests.Add(new GestureInterest { GestureType = GestureType.SingleTap });
			itemView.SetValue(Gestures.InterestsProperty, interests);

			StackLayout orderItem = new StackLayout();

			Grid itemGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			Frame cardFrame = new Frame
			{
				Style = GetStyle("FrameCardViewStyleNoColor")
			};
			// The card color comes from the item's ChosenColor, so the item can recolor its own
			// card.
			cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			StackLayout cardHolder = new StackLayout();
			StackLayout cardContent = new StackLayout
			{
				Style = GetStyle("CardViewStackLayoutStyle")
			};
			// The hidden label keeps the item's Id in the tree without showing it.
			Label idLabel = new Label
			{
				Style = GetStyle("MediumLabelStyle"),
				IsVisible = false
			};
			idLabel.SetBinding(Label.TextProperty, "Id");
			cardContent.Children.Add(idLabel);
			cardContent.Children.Add(CreateStockInfoRow("Mã thẻ / QR", "Tag"));
			cardContent.Children.Add(CreateStockInfoRow("Nhóm sản phẩm", "ProductKindName"));
			cardContent.Children.Add(CreateStockInfoRow("Sản phẩm", "ProductName"));
			cardContent.Children.Add(CreateStockInfoRow("Ngày gán nhãn", "TagAsignDateEx"));
			cardContent.Children.Add(CreateStockInfoRow("Người gán nhãn", "TagAsignPersonName"));
			cardContent.Children.Add(CreateStockInfoRow("Nhà sản xuất", "ManufactureName"));
			cardContent.Children.Add(CreateStockInfoRow("Ngày kích hoạt bảo hành (NSX)", "OrgWarrantyStartDateEx"));
			cardContent.Children.Add(CreateStockInfoRow("Ngày kết thúc bảo hành(NSX)", "OrgWarrantyEndDateEx"));
			cardHolder.Children.Add(cardContent);
			cardFrame.Content = cardHolder;
			itemGrid.Children.Add(cardFrame, 0, 0);

			Grid extraGrid = new Grid
			{
				BackgroundColor = Color.Transparent
			};
			extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// Edit and delete actions appear only while the item's IsDisplayExtra is true.
			extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

			Frame editFrame = CreateStockActionFrame(IconFont.Pen, "Chỉnh sửa", null);
			TapGestureRecognizer editTap = new TapGestureRecognizer();
			// The command is read from the list view's BindingContext, since a row's own context
			// is the item; the parameter is orderItem's BindingContext, the item this card
			// displays.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditCommand", source: InputListView));
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			editFrame.GestureRecognizers.Add(editTap);
			// Edit sits in row 1 and delete in row 2; row 0 receives no child.
			extraGrid.Children.Add(editFrame, 0, 1);

			Frame deleteFrame = CreateStockActionFrame(IconFont.Delete, "Xóa", Color.Red);
			TapGestureRecognizer deleteTap = new TapGestureRecognizer();
			deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: InputListView));
			deleteFrame.GestureRecognizers.Add(deleteTap);
			extraGrid.Children.Add(deleteFrame, 0, 2);

			itemGrid.Children.Add(extraGrid, 0, 1);
			orderItem.Children.Add(itemGrid);

			// A one-unit light gray line separates consecutive cards.
			orderItem.Children.Add(new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = Color.LightGray
			});

			itemView.Content = orderItem;
			return itemView;
		}

		/// <summary>
		/// The caption takes its natural width on the left, and the value, bound to the given path,
		/// fills the rest and is right-aligned.
		/// </summary>
		private Grid CreateStockInfoRow(string caption, string path)
		{
			Grid row = new Grid
			{
				Margin = new Thickness(3)
			};
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			Label captionLabel = new Label
			{
				Text = caption,
				Style = GetStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};
			row.Children.Add(captionLabel, 0, 0);

			Label valueLabel = new Label
			{
				Style = GetStyle("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			valueLabel.SetBinding(Label.TextProperty, path);
			row.Children.Add(valueLabel, 1, 0);

			return row;
		}

		/// <summary>
		/// A null iconColor leaves the icon color to the IconLabel14 style; delete passes Red.
		/// </summary>
		private Frame CreateStockActionFrame(string icon, string caption, Color? iconColor)
		{
			Frame frame = new Frame
			{
				Style = GetStyle("FrameCardViewStyleNoColor"),
				Margin = new Thickness(3)
			};

			StackLayout holder = new StackLayout();
			StackLayout content = new StackLayout
			{
				Style = GetStyle("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal
			};

			Label iconLabel = new Label
			{
				Text = icon,
				Style = GetStyle("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			if (iconColor.HasValue)
			{
				iconLabel.TextColor = iconColor.Value;
			}
			content.Children.Add(iconLabel);

			content.Children.Add(new Label
			{
				Text = caption,
				Style = GetStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			});

			holder.Children.Add(content);
			frame.Content = holder;
			return frame;
		}

		/// <summary>
		/// Null-checks each dictionary and returns null when the key is absent or its value is not
		/// a Style, so the element gets no explicit style instead of an exception.
		/// </summary>
		private Style GetStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value as Style;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value as Style;
			}
			return null;
		}
    }
}
