using System;
using System.Collections.Generic;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockView : ContentPage
    {
        private Grid stkGroupHeight;
        private SfListView InputListView;
        private SfListView SaleListView;

        /// <summary>
        /// Builds the page in code; resources must be added before the GetStaticResource calls
        /// further down that read them.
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
        /// Both tabs share this setup and differ only in title, list, bound collection and
        /// templates.
        /// </summary>
        private SfTabItem CreateStockTab(string title, SfListView listView, string itemsPath, Func<object> loadGroupHeader, Func<object> loadItem, OnIdiom<double> tabSizeOnDevice)
        {
            listView.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
            listView.AllowGroupExpandCollapse = true;
            listView.AutoFitMode = AutoFitMode.DynamicHeight;
            listView.IsStickyGroupHeader = true;

            var dataSource = new DataSource();
            // Groups rows by ProductKindName, so each bound item needs that property or it cannot
            // be placed in a group.
            dataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "ProductKindName" });
            listView.DataSource = dataSource;
            listView.GroupHeaderTemplate = new DataTemplate(loadGroupHeader);
            listView.ItemTemplate = new DataTemplate(loadItem);

            var refreshView = new RefreshView { Content = listView };
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshStockDataCommand");
            // One-way from IsBusy, which the page also binds; the spinner stays visible until the
            // view model clears IsBusy.
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);

            var listStack = new StackLayout { BackgroundColor = (Color)GetStaticResource("SecondaryColor") };
            listStack.Children.Add(refreshView);

            var scrollView = new ScrollView { Content = listStack };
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
        /// Looks in the page's own resources first, then in the application's; a key in neither
        /// throws KeyNotFoundException from the application dictionary.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
