/*
 * Builds a return-order detail page entirely in code: a header with a back button, three order
 * fields, a product grid bound to DetailItems, and a vertical step progress bar for return status.
 * The page's BindingContext is a JalmeBex_ReturnOrderViewModel, and its LoadPrintDataCommand runs
 * on each Appearing event. The step bar has its own binding context, which the order constructor
 * replaces after InitializeComponent has built the layout.
 */
using Corcav.Behaviors;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ProgressBar;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderDetailView : ContentPage
    {
        private Grid grdAll;
        private SfDataGrid dataGrid;
        private SfStepProgressBar returnProgressBar;

        public JalmeBex_ReturnOrderDetailView()
        {
            InitializeComponent();
        }

        public JalmeBex_ReturnOrderDetailView(JalmeBex_T_ReturnOrder _order)
        {
            // InitializeComponent must run first because it creates returnProgressBar, which would
            // still be null on the next line otherwise.
            InitializeComponent();
            // The step bar gets its own ReturnShipmentViewModel built from the order's status and date.
            returnProgressBar.BindingContext = new ReturnShipmentViewModel(new sStore_T_ReturnOrder { IdOrderStatus = _order.IdOrderStatus, OrderDate = _order.OrderDate });
        }

        private static T AppResource<T>(string key)
        {
            // A missing key or a value of another type throws rather than returning a default.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "Chi tiết đơn hàng";

            var fontFamilyName = new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" };
            Resources.Add("FontFamilyName", fontFamilyName);
            var gridFontSizeOnPlatform = new OnPlatform<double> { Android = 14d, iOS = 12d };
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
            var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);

            BindingContext = new JalmeBex_ReturnOrderViewModel();

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadPrintDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Header bar
            var header = new StackLayout
            {
                BackgroundColor = AppResource<Color>("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var headerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = AppResource<Style>("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            headerGrid.Children.Add(closeButton, 0, 0);
            var titleLabel = new Label
            {
                Text = "Chi tiết đơn hàng",
                Style = AppResource<Style>("LargeLabelStyle2"),
                TextColor = AppResource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            headerGrid.Children.Add(titleLabel, 1, 0);
            header.Children.Add(headerGrid);
            grdAll.Children.Add(header, 0, 0);

            // Order information
            var orderInfoLabel = new Label
            {
                Margin = new Thickness(3d, 3d, 3d, 0d),
                Text = "Thông tin đơn hàng ",
                Style = AppResource<Style>("LargeLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            grdAll.Children.Add(orderInfoLabel, 0, 1);

            var orderInfo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(3d)
            };
            orderInfo.Children.Add(CreateInfoRow("Mã đơn hàng: ", "SelectedItem.OrderNo"));
            orderInfo.Children.Add(CreateInfoRow("Ngày đơn hàng: ", "SelectedItem.OrderDateEx"));
            orderInfo.Children.Add(CreateInfoRow("Tổng số tiền: ", "SelectedItem.TotalAmountEx"));
            grdAll.Children.Add(orderInfo, 0, 2);

            // Product list
            var productListLabel = new Label
            {
                Margin = new Thickness(3d, 9d, 3d, 0d),
                Text = "Danh sách sản phẩm",
                Style = AppResource<Style>("LargeLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            grdAll.Children.Add(productListLabel, 0, 3);

            dataGrid = new SfDataGrid
            {
                Margin = new Thickness(3d),
                AllowGroupExpandCollapse = true,
                AllowDraggingColumn = true,
                AllowSorting = true,
                RowHeight = 20d,
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None,
                ColumnSizer = ColumnSizer.Star
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("DetailItems"));
            dataGrid.AutoGenerateColumns = false;
            dataGrid.Columns.Add(new GridTextColumn
            {
                HeaderText = "Tên hàng",
                MappingName = "Name",
                FontAttribute = FontAttributes.Bold,
                TextAlignment = TextAlignment.Start,
                ColumnSizer = ColumnSizer.Star,
                LoadUIView = true,
                HeaderFont = fontFamilyName,
                HeaderCellTextSize = gridFontSizeOnDevice,
                RecordFont = fontFamilyName,
                CellTextSize = gridFontSizeOnDevice
            });
            dataGrid.Columns.Add(new GridTextColumn
            {
                HeaderText = "ĐVT",
                MappingName = "UnitName",
                FontAttribute = FontAttributes.Bold,
                ColumnSizer = ColumnSizer.Auto,
                LoadUIView = true,
                HeaderFont = fontFamilyName,
                HeaderCellTextSize = gridFontSizeOnDevice,
                RecordFont = fontFamilyName,
                CellTextSize = gridFontSizeOnDevice
            });
            dataGrid.Columns.Add(new GridTextColumn
            {
                HeaderText = "Số lượng",
                MappingName = "QuantityEx",
                FontAttribute = FontAttributes.Bold,
                ColumnSizer = ColumnSizer.Auto,
                TextAlignment = TextAlignment.End,
                LoadUIView = true,
                HeaderFont = fontFamilyName,
                HeaderCellTextSize = gridFontSizeOnDevice,
                RecordFont = fontFamilyName,
                CellTextSize = gridFontSizeOnDevice
            });
            dataGrid.Columns.Add(new GridTextColumn
            {
                HeaderText = "SL chế biến",
                MappingName = "MixQuantityEx",
                FontAttribute = FontAttributes.Bold,
                ColumnSizer = ColumnSizer.Auto,
                TextAlignment = TextAlignment.End,
                LoadUIView = true,
                HeaderFont = fontFamilyName,
                HeaderCellTextSize = gridFontSizeOnDevice,
                RecordFont = fontFamilyName,
                CellTextSize = gridFontSizeOnDevice
            });
            grdAll.Children.Add(dataGrid, 0, 4);

            // Return status
            var statusLabel = new Label
            {
                Margin = new Thickness(3d, 9d, 3d, 0d),
                Text = "Trạng thái đơn hàng",
                Style = AppResource<Style>("LargeLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            grdAll.Children.Add(statusLabel, 0, 5);

            returnProgressBar = new SfStepProgressBar();
            returnProgressBar.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ReturnShipmentInfoCollection"));
            returnProgressBar.TitleAlignment = StepTitleAlignment.Start;
            returnProgressBar.BackgroundColor = Color.Transparent;
            returnProgressBar.TitleSpace = 10d;
            returnProgressBar.Orientation = StepOrientation.Vertical;
            returnProgressBar.SetValue(BindableLayout.ItemTemplateProperty, new DataTemplate(LoadShipmentStepTemplate));
            returnProgressBar.BindingContext = new ReturnShipmentViewModel();
            grdAll.Children.Add(returnProgressBar, 0, 6);

            Content = grdAll;
        }

        private static Grid CreateInfoRow(string caption, string valuePath)
        {
            var row = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var captionLabel = new Label
            {
                Text = caption,
                Style = AppResource<Style>("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            row.Children.Add(captionLabel, 0, 0);
            var valueLabel = new Label();
            // The path is resolved against the inherited page BindingContext, so
            // "SelectedItem.OrderNo" reads the view model's SelectedItem.
            valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
            valueLabel.Style = AppResource<Style>("MediumBlackLabelStyle");
            valueLabel.HorizontalOptions = LayoutOptions.Start;
            valueLabel.HorizontalTextAlignment = TextAlignment.Start;
            row.Children.Add(valueLabel, 1, 0);
            return row;
        }
    }
}
