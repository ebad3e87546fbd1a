/*
 * Builds a read-only order detail page in code. It lays out a header, order info rows, a product
 * grid bound to DetailItems, a vertical step progress bar for return status, and a close icon
 * bound to CloseCommand. When the page appears, an event-to-command behavior fires
 * LoadPrintDataCommand. The helper methods resolve styles through FindResource, so named resources
 * must exist on the page or in the application before InitializeComponent runs.
 */
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ProgressBar;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ReturnOrderDetailView : ContentPage
    {
        private Grid grdAll;
        private SfDataGrid dataGrid;
        private SfStepProgressBar returnProgressBar;

        /// <summary>
        /// Fills an eight-row grid, with only row 4 (the data grid) star-sized. The step bar gets
        /// its own new JalmeBex_ReturnShipmentViewModel as BindingContext, so
        /// ReturnShipmentInfoCollection binds to that object rather than the page's context. Grid
        /// fonts take the OnIdiom size (14 on phone, 24 on tablet), not the OnPlatform size.
        /// </summary>
        private void InitializeComponent()
        {
            grdAll = new Grid();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Đặt hàng";

            var fontFamilyName = new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" };
            Resources.Add("FontFamilyName", fontFamilyName);
            var gridFontSizeOnPlatform = new OnPlatform<double> { Android = 14d, iOS = 12d };
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
            var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);

            var appearingCommand = new Corcav.Behaviors.EventToCommand();
            appearingCommand.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, "LoadPrintDataCommand");
            var behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            grdAll.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            };

            // Header
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)FindResource("PrimaryColor")
            };
            Grid.SetRow(headerLayout, 0);
            headerLayout.Children.Add(new Label
            {
                Text = "Chi tiết đơn hàng",
                Margin = new Thickness(9d),
                Style = (Style)FindResource("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            grdAll.Children.Add(headerLayout);

            // Order information
            grdAll.Children.Add(CreateSectionLabel(1, "Thông tin đơn hàng ", new Thickness(3d, 3d, 3d, 0d)));

            var infoLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(3d)
            };
            Grid.SetRow(infoLayout, 2);
            infoLayout.Children.Add(CreateInfoRow("Mã đơn hàng: ", "SelectedItem.OrderNo", false));
            infoLayout.Children.Add(CreateInfoRow("Ngày đơn hàng: ", "SelectedItem.OrderDateEx", false));
            infoLayout.Children.Add(CreateInfoRow("Tổng số lượng: ", "SelectedItem.TotalQuantityEx", true));
            grdAll.Children.Add(infoLayout);

            // Product list
            grdAll.Children.Add(CreateSectionLabel(3, "Danh sách sản phẩm", new Thickness(3d, 19d, 3d, 0d)));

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
            Grid.SetRow(dataGrid, 4);
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "DetailItems");
            dataGrid.AutoGenerateColumns = false;

            string gridFontFamily = fontFamilyName;
            double gridFontSize = gridFontSizeOnDevice;
            dataGrid.Columns.Add(CreateColumn("Tên hàng", "Name", ColumnSizer.Star, TextAlignment.Start, gridFontFamily, gridFontSize));
            dataGrid.Columns.Add(CreateColumn("ĐVT", "Unit", ColumnSizer.SizeToHeader, null, gridFontFamily, gridFontSize));
            dataGrid.Columns.Add(CreateColumn("Số lượng", "QuantityEx", ColumnSizer.SizeToHeader, TextAlignment.End, gridFontFamily, gridFontSize));
            dataGrid.Columns.Add(CreateColumn("SL chế biến", "MixQuantityEx", ColumnSizer.SizeToHeader, TextAlignment.End, gridFontFamily, gridFontSize));
            grdAll.Children.Add(dataGrid);

            // Return status
            grdAll.Children.Add(CreateSectionLabel(5, "Trạng thái đơn hàng", new Thickness(3d, 19d, 3d, 0d)));

            returnProgressBar = new SfStepProgressBar();
            Grid.SetRow(returnProgressBar, 6);
            returnProgressBar.SetBinding(BindableLayout.ItemsSourceProperty, "ReturnShipmentInfoCollection");
            returnProgressBar.TitleAlignment = StepTitleAlignment.Start;
            returnProgressBar.BackgroundColor = Color.Transparent;
            returnProgressBar.TitleSpace = 10d;
            returnProgressBar.Orientation = StepOrientation.Vertical;
            BindableLayout.SetItemTemplate(returnProgressBar, CreateStepViewTemplate());
            returnProgressBar.BindingContext = new JalmeBex_ReturnShipmentViewModel();
            grdAll.Children.Add(returnProgressBar);

            // Close button
            var closeGrid = new Grid();
            Grid.SetRow(closeGrid, 7);
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeLabel = new Label
            {
                Text = IconFont.Close,
                Style = (Style)FindResource("IconLabelCloseB"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeLabel, 3);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
            closeLabel.GestureRecognizers.Add(closeTap);
            closeGrid.Children.Add(closeLabel);
            grdAll.Children.Add(closeGrid);

            Content = grdAll;
        }

        private object FindResource(string key)
        {
            // Page-level resources take precedence, so a key added in InitializeComponent shadows
            // an app-wide one of the same name.
            if (Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        private Label CreateSectionLabel(int row, string text, Thickness margin)
        {
            var label = new Label
            {
                Margin = margin,
                Text = text,
                Style = (Style)FindResource("LargeLabelStyle"),
                TextColor = (Color)FindResource("PrimaryTextColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Caption sits in a star column and value in an auto column. valuePath binds relative to
        /// the inherited context, such as SelectedItem.OrderNo.
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath, bool boldValue)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var captionLabel = new Label
            {
                Text = caption,
                Style = (Style)FindResource("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(captionLabel, 0);
            grid.Children.Add(captionLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueLabel.Style = (Style)FindResource("MediumBlackLabelStyle");
            if (boldValue)
                valueLabel.FontAttributes = FontAttributes.Bold;
            valueLabel.HorizontalOptions = LayoutOptions.Start;
            valueLabel.HorizontalTextAlignment = TextAlignment.Start;
            grid.Children.Add(valueLabel);

            return grid;
        }

        private GridTextColumn CreateColumn(string headerText, string mappingName, ColumnSizer columnSizer, TextAlignment? textAlignment, string fontFamily, double fontSize)
        {
            var column = new GridTextColumn
            {
                HeaderText = headerText,
                MappingName = mappingName,
                FontAttribute = FontAttributes.Bold,
                ColumnSizer = columnSizer
            };
            // A null alignment keeps the column default, which is how the unit column is built.
            if (textAlignment.HasValue)
                column.TextAlignment = textAlignment.Value;
            column.LoadUIView = true;
            column.HeaderFont = fontFamily;
            column.HeaderCellTextSize = fontSize;
            column.RecordFont = fontFamily;
            column.CellTextSize = fontSize;
            return column;
        }
    }
}
