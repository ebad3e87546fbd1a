/*
 * Builds, in code, a page with a header, a white area holding store details, bound order fields
 * and a grid of detail lines, and two payment buttons. Everything binds to a new view model, and
 * that view model's load command runs on Appearing. The grid columns share a font chosen per
 * platform and a text size chosen per idiom: 14 on a phone, 24 on a tablet.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.CustomRenderer;
using Xamarin.Forms.PlatformConfiguration;
using Syncfusion.SfDataGrid.XForms;
using sApp.Favorite;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderPrintView : ContentPage
    {
        private Grid grdAll;
        /// <summary>
        /// Holds grid row 1 only, so the header and buttons stay outside it.
        /// </summary>
        private MyStackLayout CaptureView;
        private SfDataGrid dataGrid;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "In phiếu bán hàng";
            BindingContext = new JalmeBex_ReturnOrderViewModel();

            var appearingCommand = new Corcav.Behaviors.EventToCommand();
            appearingCommand.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, new Binding("LoadPrintDataCommand"));
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            var fontFamilyName = new OnPlatform<string>();
            fontFamilyName.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = "Arial.ttf" });
            fontFamilyName.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = "Samantha.ttf" });
            Resources.Add("FontFamilyName", fontFamilyName);

            var gridFontSizeOnPlatform = new OnPlatform<double>();
            gridFontSizeOnPlatform.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = 14d });
            gridFontSizeOnPlatform.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = 12d });
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);

            var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)GetResourceValue("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);
            var headerLabel = new Label
            {
                Text = "In phiếu và thanh toán",
                Margin = new Thickness(9d),
                Style = (Style)GetResourceValue("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            headerLayout.Children.Add(headerLabel);
            grdAll.Children.Add(headerLayout);

            // Printable area
            CaptureView = new MyStackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(CaptureView, 1);

            var contentLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var infoLayout = new StackLayout { Margin = new Thickness(3d) };

            infoLayout.Children.Add(new Label
            {
                Text = JalmeBexAppUserInfo.Business,
                Style = (Style)GetResourceValue("LargerBlackLabelStyle"),
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });
            infoLayout.Children.Add(new Label
            {
                Text = JalmeBexAppUserInfo.StoreName,
                Style = (Style)GetResourceValue("LargerBlackLabelStyle"),
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });
            infoLayout.Children.Add(new Label
            {
                Text = JalmeBexAppUserInfo.StoreAddress,
                Style = (Style)GetResourceValue("LargeBlackLabelStyle"),
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });
            infoLayout.Children.Add(new Label
            {
                Text = "Đơn bán hàng",
                Style = (Style)GetResourceValue("LargerBlackLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0d, 0d, 0d, 19d)
            });

            var orderNoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(9d, 0d, 9d, 0d)
            };
            orderNoLayout.Children.Add(new Label
            {
                Text = "Mã đơn hàng: ",
                Style = (Style)GetResourceValue("MediumGrayLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });
            var orderNoLabel = new Label
            {
                Style = (Style)GetResourceValue("MediumBlackLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            orderNoLabel.SetBinding(Label.TextProperty, new Binding("SelectedItem.OrderNo"));
            orderNoLayout.Children.Add(orderNoLabel);
            infoLayout.Children.Add(orderNoLayout);

            var customerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(9d, 0d, 9d, 0d)
            };
            customerLayout.Children.Add(new Label
            {
                Text = "Khách hàng: ",
                Style = (Style)GetResourceValue("MediumGrayLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            });
            var customerLabel = new Label
            {
                Style = (Style)GetResourceValue("MediumBlackLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            customerLabel.SetBinding(Label.TextProperty, new Binding("CustomerForEdit.Name"));
            customerLayout.Children.Add(customerLabel);
            infoLayout.Children.Add(customerLayout);

            var totalLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(9d, 0d, 9d, 0d)
            };
            var totalCaptionLabel = new Label
            {
                Text = "Tổng tiền:",
                Style = (Style)GetResourceValue("MediumGrayLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(totalCaptionLabel, 0);
            totalLayout.Children.Add(totalCaptionLabel);
            var totalLabel = new Label
            {
                Style = (Style)GetResourceValue("MediumBlackLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(totalLabel, 1);
            totalLabel.SetBinding(Label.TextProperty, new Binding("TotalAmountEx"));
            totalLayout.Children.Add(totalLabel);
            infoLayout.Children.Add(totalLayout);

            contentLayout.Children.Add(infoLayout);

            // Detail lines
            dataGrid = new SfDataGrid
            {
                Margin = new Thickness(9d, 0d, 9d, 0d),
                HeightRequest = 200d,
                AllowGroupExpandCollapse = true,
                AllowDraggingColumn = true,
                AllowSorting = true,
                RowHeight = 20d,
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None,
                ColumnSizer = ColumnSizer.Star,
                AutoGenerateColumns = false
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("DetailItems"));

            string columnFont = fontFamilyName;
            double columnFontSize = gridFontSizeOnDevice;
            dataGrid.Columns.Add(CreateDetailColumn("Tên hàng", "Name", ColumnSizer.Star, TextAlignment.Start, columnFont, columnFontSize));
            dataGrid.Columns.Add(CreateDetailColumn("ĐVT", "UnitName", ColumnSizer.None, null, columnFont, columnFontSize));
            dataGrid.Columns.Add(CreateDetailColumn("Đơn giá", "PriceOutEx", ColumnSizer.None, TextAlignment.End, columnFont, columnFontSize));
            dataGrid.Columns.Add(CreateDetailColumn("Số lượng", "QuantityEx", ColumnSizer.None, TextAlignment.Center, columnFont, columnFontSize));
            dataGrid.Columns.Add(CreateDetailColumn("Tổng", "AmountEx", ColumnSizer.None, TextAlignment.End, columnFont, columnFontSize));

            contentLayout.Children.Add(dataGrid);
            CaptureView.Children.Add(contentLayout);
            grdAll.Children.Add(CaptureView);

            // Payment buttons
            var buttonGrid = new Grid();
            Grid.SetRow(buttonGrid, 2);
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var requestPaymentButton = new Button
            {
                Text = "Yêu cầu thanh toán",
                Margin = new Thickness(9d),
                Style = (Style)GetResourceValue("ButtonStyle"),
                BackgroundColor = Color.Chocolate
            };
            Grid.SetColumn(requestPaymentButton, 0);
            requestPaymentButton.SetBinding(Button.CommandProperty, new Binding("RequestPaymentCommand"));
            buttonGrid.Children.Add(requestPaymentButton);

            var makePaymentButton = new Button
            {
                Text = "Thanh toán",
                Margin = new Thickness(9d),
                Style = (Style)GetResourceValue("ButtonStyle")
            };
            Grid.SetColumn(makePaymentButton, 1);
            makePaymentButton.SetBinding(Button.CommandProperty, new Binding("MakePaymentCommand"));
            buttonGrid.Children.Add(makePaymentButton);

            grdAll.Children.Add(buttonGrid);

            Content = grdAll;
        }

        private static GridTextColumn CreateDetailColumn(string headerText, string mappingName, ColumnSizer columnSizer, TextAlignment? textAlignment, string font, double fontSize)
        {
            var column = new GridTextColumn
            {
                HeaderText = headerText,
                HeaderFontAttribute = FontAttributes.Bold,
                MappingName = mappingName,
                FontAttribute = FontAttributes.Bold,
                ColumnSizer = columnSizer,
                LoadUIView = true,
                HeaderFont = font,
                HeaderCellTextSize = fontSize,
                RecordFont = font,
                CellTextSize = fontSize
            };
            // A null alignment, as the unit column passes, keeps the grid's default.
            if (textAlignment.HasValue)
                column.TextAlignment = textAlignment.Value;
            return column;
        }

        private object GetResourceValue(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // Page resources win over application resources for the same key; null when neither
            // has it.
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
