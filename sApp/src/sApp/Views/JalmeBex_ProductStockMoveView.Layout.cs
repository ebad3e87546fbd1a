using sApp.CustomRenderer;
using sApp.Favorite;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockMoveView : ContentPage
    {
        private StackLayout stkStandardWidth;
        private DatePicker stkStandardHeight;
        private CollectionView ItemsListView;

        /// <summary>
        /// Registering the names lets FindByName find these three controls.
        /// </summary>
        private void InitializeComponent()
        {
            object StaticResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            ColumnDefinitionCollection Columns(params GridLength[] widths)
            {
                var columns = new ColumnDefinitionCollection();
                foreach (var width in widths)
                    columns.Add(new ColumnDefinition { Width = width });
                return columns;
            }

            RowDefinitionCollection Rows(params GridLength[] heights)
            {
                var rows = new RowDefinitionCollection();
                foreach (var height in heights)
                    rows.Add(new RowDefinition { Height = height });
                return rows;
            }

            var warehouseCaption = new StackLayout();
            var moveDatePicker = new DatePicker();
            var itemsListView = new CollectionView();

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("stkStandardWidth", warehouseCaption);
            if (warehouseCaption.StyleId == null)
                warehouseCaption.StyleId = "stkStandardWidth";
            nameScope.RegisterName("stkStandardHeight", moveDatePicker);
            if (moveDatePicker.StyleId == null)
                moveDatePicker.StyleId = "stkStandardHeight";
            nameScope.RegisterName("ItemsListView", itemsListView);
            if (itemsListView.StyleId == null)
                itemsListView.StyleId = "ItemsListView";
            stkStandardWidth = warehouseCaption;
            stkStandardHeight = moveDatePicker;
            ItemsListView = itemsListView;

            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            Title = "Lắp đặt máy in";
            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14, iOS = 12 });
            Resources.Add("TabSizeOnDevice", new OnIdiom<double> { Phone = 14, Tablet = 24 });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39, Tablet = 68 });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78, Tablet = 86 });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14, iOS = 12 });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14, Tablet = 24 });

            var appearingCommand = new Corcav.Behaviors.EventToCommand();
            appearingCommand.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, new Binding("LoadDataForStoreMoveCommand"));
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions = Rows(GridLength.Auto, GridLength.Star, GridLength.Auto);
            rootGrid.BackgroundColor = (Color)StaticResource("PrimaryColor");

            // Header
            var header = new StackLayout();
            Grid.SetRow(header, 0);
            header.BackgroundColor = (Color)StaticResource("PrimaryColor");
            var headerGrid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
            headerGrid.ColumnDefinitions = Columns(GridLength.Auto, GridLength.Star, GridLength.Auto, GridLength.Auto);
            var titleLabel = new Label { Text = "Chuyển kho sản phẩm" };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.Style = (Style)StaticResource("LargeLabelStyle2");
            titleLabel.TextColor = (Color)StaticResource("SecondaryTextColor");
            titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            titleLabel.HorizontalTextAlignment = TextAlignment.Start;
            titleLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            headerGrid.Children.Add(titleLabel);
            var scanLabel = new Label();
            Grid.SetColumn(scanLabel, 2);
            scanLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Qrcode));
            scanLabel.TextColor = (Color)StaticResource("SecondaryTextColor");
            scanLabel.Style = (Style)StaticResource("IconLabel28");
            scanLabel.HorizontalOptions = LayoutOptions.Center;
            scanLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            scanLabel.Margin = new Thickness(0, 0, 3, 0);
            var scanTap = new TapGestureRecognizer();
            scanTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ScanTagForStoreMoveCommand"));
            scanLabel.GestureRecognizers.Add(scanTap);
            headerGrid.Children.Add(scanLabel);
            header.Children.Add(headerGrid);
            rootGrid.Children.Add(header);

            // Body
            var body = new AbsoluteLayout();
            Grid.SetRow(body, 1);
            body.BackgroundColor = new Color(0.8980392217636108, 0.8980392217636108, 0.8980392217636108, 1);
            body.Margin = new Thickness(0, 0, 0, -9);
            var scrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);
            var contentGrid = new Grid();
            contentGrid.RowDefinitions = Rows(GridLength.Auto, GridLength.Auto);
            contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            // Transfer information
            var infoSection = new StackLayout();
            Grid.SetRow(infoSection, 0);
            var infoHeader = new Grid();
            infoHeader.ColumnDefinitions = Columns(GridLength.Auto, GridLength.Star, GridLength.Auto);
            infoHeader.Margin = new Thickness(3, 4, 0, 0);
            var warehouseIcon = new Label();
            Grid.SetColumn(warehouseIcon, 0);
            warehouseIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Warehouse));
            warehouseIcon.Style = (Style)StaticResource("IconLabel28");
            warehouseIcon.HorizontalOptions = LayoutOptions.Start;
            warehouseIcon.VerticalOptions = LayoutOptions.Center;
            infoHeader.Children.Add(warehouseIcon);
            var infoTitle = new Label { Text = "Thông tin chuyển kho" };
            Grid.SetColumn(infoTitle, 1);
            infoTitle.Style = (Style)StaticResource("LargeLabelStyle");
            infoTitle.VerticalTextAlignment = TextAlignment.Center;
            infoTitle.VerticalOptions = LayoutOptions.Center;
            infoTitle.HorizontalOptions = LayoutOptions.Start;
            infoTitle.HorizontalTextAlignment = TextAlignment.Center;
            infoHeader.Children.Add(infoTitle);
            var infoChevron = new Label();
            Grid.SetColumn(infoChevron, 2);
            infoChevron.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ChevronDoubleDown));
            infoChevron.Style = (Style)StaticResource("IconLabel19");
            infoChevron.TextColor = Color.Gray;
            infoChevron.HorizontalOptions = LayoutOptions.Center;
            infoChevron.VerticalOptions = LayoutOptions.Center;
            infoChevron.Margin = new Thickness(9);
            infoHeader.Children.Add(infoChevron);
            infoSection.Children.Add(infoHeader);

            var infoFrame = new Frame();
            var infoContent = new StackLayout();

            var warehouseRow = new Grid();
            warehouseRow.ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto, GridLength.Star);
            Grid.SetColumn(warehouseCaption, 1);
            warehouseCaption.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: warehouseCaption));
            warehouseCaption.Orientation = StackOrientation.Horizontal;
            var warehouseLabel = new Label { Text = "Kho sản phẩm" };
            warehouseLabel.Style = (Style)StaticResource("MediumGrayLabelStyle");
            warehouseLabel.HorizontalOptions = LayoutOptions.Start;
            warehouseLabel.HorizontalTextAlignment = TextAlignment.Start;
            warehouseLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            warehouseCaption.Children.Add(warehouseLabel);
            var warehouseRequired = new Label { Text = "*" };
            warehouseRequired.HorizontalOptions = LayoutOptions.Start;
            warehouseRequired.HorizontalTextAlignment = TextAlignment.Start;
            warehouseRequired.VerticalOptions = LayoutOptions.CenterAndExpand;
            warehouseRequired.TextColor = Color.Red;
            warehouseCaption.Children.Add(warehouseRequired);
            warehouseRow.Children.Add(warehouseCaption);
            var warehouseChooser = new Grid();
            Grid.SetColumn(warehouseChooser, 2);
            warehouseChooser.ColumnDefinitions = Columns(GridLength.Star, GridLength.Auto);
            warehouseChooser.Margin = new Thickness(9);
            var warehouseTap = new TapGestureRecognizer();
            warehouseTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseWarehouseCommand"));
            warehouseChooser.GestureRecognizers.Add(warehouseTap);
            var warehouseName = new SLabel();
            Grid.SetColumn(warehouseName, 0);
            warehouseName.SetBinding(Label.TextProperty, new Binding("SelectedItem.WarehouseName"));
            warehouseName.Style = (Style)StaticResource("MediumEntryStyle");
            warehouseName.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: moveDatePicker));
            warehouseName.VerticalTextAlignment = TextAlignment.Center;
            warehouseName.IsEnabled = false;
            warehouseChooser.Children.Add(warehouseName);
            var warehouseChevron = new Label();
            Grid.SetColumn(warehouseChevron, 1);
            warehouseChevron.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ChevronDown));
            warehouseChevron.Style = (Style)StaticResource("IconLabel19");
            warehouseChevron.TextColor = Color.Gray;
            warehouseChevron.HorizontalOptions = LayoutOptions.Center;
            warehouseChevron.VerticalOptions = LayoutOptions.Center;
            warehouseChooser.Children.Add(warehouseChevron);
            warehouseRow.Children.Add(warehouseChooser);
            infoContent.Children.Add(warehouseRow);

            var dateRow = new Grid();
            dateRow.ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto, GridLength.Star);
            var dateCaption = new StackLayout();
            Grid.SetColumn(dateCaption, 1);
            dateCaption.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: warehouseCaption));
            dateCaption.Orientation = StackOrientation.Horizontal;
            var dateLabel = new Label { Text = "Ngày chuyển kho" };
            dateLabel.Style = (Style)StaticResource("MediumGrayLabelStyle");
            dateLabel.HorizontalOptions = LayoutOptions.Start;
            dateLabel.HorizontalTextAlignment = TextAlignment.Start;
            dateLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            dateCaption.Children.Add(dateLabel);
            var dateRequired = new Label { Text = "*" };
            dateRequired.HorizontalOptions = LayoutOptions.Start;
            dateRequired.HorizontalTextAlignment = TextAlignment.Start;
            dateRequired.VerticalOptions = LayoutOptions.CenterAndExpand;
            dateRequired.TextColor = Color.Red;
            dateCaption.Children.Add(dateRequired);
            dateRow.Children.Add(dateCaption);
            var dateChooser = new Grid();
            Grid.SetColumn(dateChooser, 2);
            dateChooser.ColumnDefinitions = Columns(GridLength.Star, GridLength.Auto);
            dateChooser.Margin = new Thickness(9);
            moveDatePicker.SetBinding(DatePicker.DateProperty, new Binding("SelectedItem.GetBackDate"));
            moveDatePicker.Style = (Style)StaticResource("MediumBlackLabelStyle");
            dateChooser.Children.Add(moveDatePicker);
            dateRow.Children.Add(dateChooser);
            infoContent.Children.Add(dateRow);

            infoFrame.Content = infoContent;
            infoSection.Children.Add(infoFrame);
            contentGrid.Children.Add(infoSection);

            // Products to move
            var productsSection = new Grid();
            productsSection.RowDefinitions = Rows(GridLength.Auto, GridLength.Auto);
            Grid.SetRow(productsSection, 1);
            var productsHeader = new Grid();
            productsHeader.ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Star, GridLength.Auto);
            productsHeader.Margin = new Thickness(3, 9, 0, 0);
            var productsIcon = new Label();
            Grid.SetColumn(productsIcon, 0);
            productsIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.DiamondStone));
            productsIcon.Style = (Style)StaticResource("IconLabel28");
            productsIcon.HorizontalOptions = LayoutOptions.Start;
            productsIcon.VerticalOptions = LayoutOptions.Center;
            productsHeader.Children.Add(productsIcon);
            var productsTitle = new Label { Text = "Danh sách sản phẩm" };
            Grid.SetColumn(productsTitle, 1);
            productsTitle.Style = (Style)StaticResource("LargeLabelStyle");
            productsTitle.VerticalTextAlignment = TextAlignment.Center;
            productsTitle.VerticalOptions = LayoutOptions.Center;
            productsTitle.HorizontalOptions = LayoutOptions.Start;
            productsTitle.HorizontalTextAlignment = TextAlignment.Center;
            productsHeader.Children.Add(productsTitle);
            var productsChevron = new Label();
            Grid.SetColumn(productsChevron, 4);
            productsChevron.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ChevronDoubleDown));
            productsChevron.Style = (Style)StaticResource("IconLabel19");
            productsChevron.TextColor = Color.Gray;
            productsChevron.HorizontalOptions = LayoutOptions.Center;
            productsChevron.VerticalOptions = LayoutOptions.Center;
            productsChevron.Margin = new Thickness(9);
            productsHeader.Children.Add(productsChevron);
            productsSection.Children.Add(productsHeader);

            var productsFrame = new Frame();
            Grid.SetRow(productsFrame, 1);
            productsFrame.IsVisible = true;
            productsFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            var productsContent = new StackLayout();
            itemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("StoreMoveItems"));
            itemsListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            itemsListView.VerticalOptions = LayoutOptions.Center;
            itemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            var itemTemplate = new StoreMoveItemTemplate();
            var template = new DataTemplate(itemTemplate.LoadDataTemplate);
            itemTemplate.parentValues = new object[]
            {
                template, itemsListView, productsContent, productsFrame, productsSection,
                contentGrid, scrollView, body, rootGrid, this
            };
            itemTemplate.root = this;
            itemsListView.ItemTemplate = template;
            productsContent.Children.Add(itemsListView);
            productsFrame.Content = productsContent;
            productsSection.Children.Add(productsFrame);
            contentGrid.Children.Add(productsSection);

            scrollView.Content = contentGrid;
            body.Children.Add(scrollView);
            rootGrid.Children.Add(body);

            // Footer
            var footer = new StackLayout();
            Grid.SetRow(footer, 2);
            footer.BackgroundColor = (Color)StaticResource("SecondaryColor");
            var footerGrid = new Grid();
            footerGrid.ColumnDefinitions = Columns(GridLength.Auto, GridLength.Star, GridLength.Auto);
            footerGrid.Margin = new Thickness(9);
            var closeLabel = new Label();
            Grid.SetColumn(closeLabel, 2);
            closeLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Close));
            closeLabel.TextColor = Color.Red;
            closeLabel.Style = (Style)StaticResource("IconLabel28");
            closeLabel.HorizontalOptions = LayoutOptions.Center;
            closeLabel.VerticalOptions = LayoutOptions.Center;
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            closeLabel.GestureRecognizers.Add(closeTap);
            footerGrid.Children.Add(closeLabel);
            var actionFrame = new Frame();
            Grid.SetColumn(actionFrame, 0);
            actionFrame.Style = (Style)StaticResource("FrameCardViewStyleNoColorNoMargin");
            actionFrame.VerticalOptions = LayoutOptions.Center;
            var actionTap = new TapGestureRecognizer();
            actionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseStoreMoveActionCommand"));
            actionFrame.GestureRecognizers.Add(actionTap);
            var actionContent = new StackLayout();
            actionContent.Style = (Style)StaticResource("CardViewStackLayoutStyle2");
            actionContent.Orientation = StackOrientation.Horizontal;
            actionContent.VerticalOptions = LayoutOptions.Center;
            var actionIcon = new Label();
            actionIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Menu));
            actionIcon.Style = (Style)StaticResource("IconLabel19");
            actionIcon.HorizontalOptions = LayoutOptions.Center;
            actionIcon.VerticalOptions = LayoutOptions.Center;
            actionContent.Children.Add(actionIcon);
            actionFrame.Content = actionContent;
            footerGrid.Children.Add(actionFrame);
            footer.Children.Add(footerGrid);
            rootGrid.Children.Add(footer);

            Content = rootGrid;
        }
    }
}
