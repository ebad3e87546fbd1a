/*
 * Builds a stock-input page in code: a header with a scan icon, a scrollable body with the chosen
 * warehouse, an input date and the item list, and a footer with clear and save. Each tap and the
 * Appearing event run commands on the view model set as binding context.
 */
using System;
using Xamarin.Forms;
using elviZo.Models;
using elviZo.ViewModels;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Corcav.Behaviors;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockInputView : ContentPage
    {

        #region ===== khai bao =====
        private JalmeBex_TagAsignViewModel tagAsignVM;
        /// <summary>
        /// Its Width also sets the date caption's width, so both captions line up.
        /// </summary>
        private StackLayout stkStandardWidth;
        /// <summary>
        /// Its Height also sets the warehouse name label's height.
        /// </summary>
        private DatePicker stkStandardHeight;
        private CollectionView ItemsListView;

        #endregion



        private static T StaticResource<T>(string key)
        {
            // Reads only the application dictionary, not this page's Resources; a missing key or a
            // value of another type throws.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            tagAsignVM = new JalmeBex_TagAsignViewModel();
            stkStandardWidth = new StackLayout();
            stkStandardHeight = new DatePicker();
            ItemsListView = new CollectionView();

            // Page
            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(Page.IsBusyProperty, "IsBusy");
            Title = "Lắp đặt máy in";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("TabSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });

            BindingContext = tagAsignVM;

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadDataForInputCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            // Root
            var rootGrid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto"),
                BackgroundColor = StaticResource<Color>("PrimaryColor")
            };

            // Header
            var headerStack = new StackLayout { BackgroundColor = StaticResource<Color>("PrimaryColor") };
            Grid.SetRow(headerStack, 0);

            var headerGrid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleLabel = new Label
            {
                Text = "Nhập kho sản phẩm",
                Style = StaticResource<Style>("LargeLabelStyle2"),
                TextColor = StaticResource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var scanLabel = new Label
            {
                Text = IconFont.Qrcode,
                TextColor = StaticResource<Color>("SecondaryTextColor"),
                Style = StaticResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0d, 0d, 3d, 0d)
            };
            Grid.SetColumn(scanLabel, 2);
            var scanTap = new TapGestureRecognizer();
            scanTap.SetBinding(TapGestureRecognizer.CommandProperty, "ScanTagForInputCommand");
            scanLabel.GestureRecognizers.Add(scanTap);
            headerGrid.Children.Add(scanLabel);

            headerStack.Children.Add(headerGrid);
            rootGrid.Children.Add(headerStack);

            // Body
            var bodyLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.FromRgb(229, 229, 229),
                Margin = new Thickness(0d, 0d, 0d, -9d)
            };
            Grid.SetRow(bodyLayout, 1);

            var scrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var contentGrid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Input information section
            var infoSection = new StackLayout();
            Grid.SetRow(infoSection, 0);

            var infoHeaderGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto"),
                Margin = new Thickness(3d, 4d, 0d, 0d)
            };

            var warehouseIconLabel = new Label
            {
                Text = IconFont.Warehouse,
                Style = StaticResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(warehouseIconLabel, 0);
            infoHeaderGrid.Children.Add(warehouseIconLabel);

            var infoTitleLabel = new Label
            {
                Text = "Thông tin nhập kho",
                Style = StaticResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(infoTitleLabel, 1);
            infoHeaderGrid.Children.Add(infoTitleLabel);

            var infoChevronLabel = new Label
            {
                Text = IconFont.ChevronDoubleDown,
                Style = StaticResource<Style>("IconLabel19"),
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(9d)
            };
            Grid.SetColumn(infoChevronLabel, 2);
            infoHeaderGrid.Children.Add(infoChevronLabel);

            infoSection.Children.Add(infoHeaderGrid);

            var infoFrame = new Frame();
            var infoStack = new StackLayout();

            // Warehouse row
            var warehouseRow = new Grid();
            warehouseRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            warehouseRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            warehouseRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Grid.SetColumn(stkStandardWidth, 1);
            stkStandardWidth.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: stkStandardWidth));
            stkStandardWidth.Orientation = StackOrientation.Horizontal;
            stkStandardWidth.Children.Add(new Label
            {
                Text = "Kho sản phẩm",
                Style = StaticResource<Style>("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            stkStandardWidth.Children.Add(new Label
            {
                Text = "*",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Red
            });
            warehouseRow.Children.Add(stkStandardWidth);

            var warehouseValueGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"),
                Margin = new Thickness(9d)
            };
            Grid.SetColumn(warehouseValueGrid, 2);
            var chooseWarehouseTap = new TapGestureRecognizer();
            chooseWarehouseTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseWarehouseCommand");
            warehouseValueGrid.GestureRecognizers.Add(chooseWarehouseTap);

            var warehouseNameLabel = new SLabel
            {
                Style = StaticResource<Style>("MediumEntryStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                IsEnabled = false
            };
            Grid.SetColumn(warehouseNameLabel, 0);
            warehouseNameLabel.SetBinding(Label.TextProperty, "SelectedItem.WarehouseName");
            warehouseNameLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkStandardHeight));
            warehouseValueGrid.Children.Add(warehouseNameLabel);

            var warehouseChevronLabel = new Label
            {
                Text = IconFont.ChevronDown,
                Style = StaticResource<Style>("IconLabel19"),
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(warehouseChevronLabel, 1);
            warehouseValueGrid.Children.Add(warehouseChevronLabel);

            warehouseRow.Children.Add(warehouseValueGrid);
            infoStack.Children.Add(warehouseRow);

            // Input date row
            var inputDateRow = new Grid();
            inputDateRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            inputDateRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            inputDateRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var inputDateCaption = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(inputDateCaption, 1);
            inputDateCaption.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: stkStandardWidth));
            inputDateCaption.Children.Add(new Label
            {
                Text = "Ngày nhập kho",
                Style = StaticResource<Style>("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            inputDateCaption.Children.Add(new Label
            {
                Text = "*",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Red
            });
            inputDateRow.Children.Add(inputDateCaption);

            var inputDateValueGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"),
                Margin = new Thickness(9d)
            };
            Grid.SetColumn(inputDateValueGrid, 2);
            stkStandardHeight.SetBinding(DatePicker.DateProperty, "SelectedItem.InputDate");
            stkStandardHeight.Style = StaticResource<Style>("MediumBlackLabelStyle");
            inputDateValueGrid.Children.Add(stkStandardHeight);
            inputDateRow.Children.Add(inputDateValueGrid);

            infoStack.Children.Add(inputDateRow);
            infoFrame.Content = infoStack;
            infoSection.Children.Add(infoFrame);
            contentGrid.Children.Add(infoSection);

            // Product list section
            var listSection = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto")
            };
            Grid.SetRow(listSection, 1);

            var listHeaderGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,*,Auto"),
                Margin = new Thickness(3d, 9d, 0d, 0d)
            };

            var productIconLabel = new Label
            {
                Text = IconFont.DiamondStone,
                Style = StaticResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(productIconLabel, 0);
            listHeaderGrid.Children.Add(productIconLabel);

            var listTitleLabel = new Label
            {
                Text = "Danh sách sản phẩm",
                Style = StaticResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(listTitleLabel, 1);
            listHeaderGrid.Children.Add(listTitleLabel);

            var listChevronLabel = new Label
            {
                Text = IconFont.ChevronDoubleDown,
                Style = StaticResource<Style>("IconLabel19"),
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(9d)
            };
            Grid.SetColumn(listChevronLabel, 4);
            listHeaderGrid.Children.Add(listChevronLabel);

            listSection.Children.Add(listHeaderGrid);

            var listFrame = new Frame
            {
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listFrame, 1);

            var listStack = new StackLayout();
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "InputItems");
            ItemsListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            ItemsListView.VerticalOptions = LayoutOptions.Center;
            ItemsListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            ItemsListView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            listStack.Children.Add(ItemsListView);
            listFrame.Content = listStack;
            listSection.Children.Add(listFrame);

            contentGrid.Children.Add(listSection);
            scrollView.Content = contentGrid;
            bodyLayout.Children.Add(scrollView);
            rootGrid.Children.Add(bodyLayout);

            // Footer
            var footerStack = new StackLayout { BackgroundColor = StaticResource<Color>("SecondaryColor") };
            Grid.SetRow(footerStack, 2);

            var footerGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto"),
                Margin = new Thickness(9d)
            };

            var clearLabel = new Label
            {
                Text = IconFont.Delete,
                TextColor = Color.Red,
                Style = StaticResource<Style>("IconLabel28"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(clearLabel, 0);
            var clearTap = new TapGestureRecognizer();
            clearTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClearTagForInputCommand");
            clearLabel.GestureRecognizers.Add(clearTap);
            footerGrid.Children.Add(clearLabel);

            var saveFrame = new Frame
            {
                Style = StaticResource<Style>("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(saveFrame, 2);
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveStockInputCommand");
            saveFrame.GestureRecognizers.Add(saveTap);

            var saveStack = new StackLayout
            {
                Style = StaticResource<Style>("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            saveStack.Children.Add(new Label
            {
                Text = IconFont.ContentSave,
                Style = StaticResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            saveStack.Children.Add(new Label
            {
                Text = "Lưu",
                Style = StaticResource<Style>("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            saveFrame.Content = saveStack;
            footerGrid.Children.Add(saveFrame);

            footerStack.Children.Add(footerGrid);
            rootGrid.Children.Add(footerStack);

            Content = rootGrid;
        }

        /// <summary>
        /// Each row shows the item's Tag above its ProductName.
        /// </summary>
        private object LoadItemTemplate()
        {
            var item = new StackLayout();
            var tag = new Label { Style = StaticResource<Style>("MediumBlackLabelStyle") };
            tag.SetBinding(Label.TextProperty, "Tag");
            item.Children.Add(tag);
            var product = new Label { Style = StaticResource<Style>("MediumGrayLabelStyle") };
            product.SetBinding(Label.TextProperty, "ProductName");
            item.Children.Add(product);
            return item;
        }
    }

}
