/*
 * Builds an inventory report page in code, with a header and back button, bound total labels, a
 * Syncfusion grid of item rows and a date filter bar. InitializeComponent creates the view model
 * as the binding context, so every binding path used here resolves against it. Its load command
 * runs when the page appears and again from the search button. The helpers build total rows and
 * grid columns and resolve styles from page or application resources.
 */
using Corcav.Behaviors;
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Service;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_InStockReportView : ContentPage
    {
        private Grid grdAll;
        private SfDataGrid dataGrid;
        private DatePicker dtToDate;

        public JalmeBex_InStockReportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page resources are added before the layout is built. The "PrimaryColor" and
        /// "SecondaryTextColor" keys must resolve, because unboxing a missing (null) value into
        /// Color throws.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Báo cáo tồn kho";
            BindingContext = new JalmeBex_InStockViewModel();

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var fontFamilyName = new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" };
            Resources.Add("FontFamilyName", fontFamilyName);
            var gridFontSizeOnPlatform = new OnPlatform<double> { Android = 14d, iOS = 12d };
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
            var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);

            grdAll = new Grid();
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header bar
            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)FindResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerLayout, 0);

            var headerGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)FindResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            backButton.SetBinding(Button.CommandProperty, "CloseCommand");
            Grid.SetColumn(backButton, 0);
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Báo cáo tồn kho",
                Style = (Style)FindResource("LargeLabelStyle2"),
                TextColor = (Color)FindResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            headerLayout.Children.Add(headerGrid);
            grdAll.Children.Add(headerLayout);

            // Totals
            var totalsLayout = new StackLayout();
            Grid.SetRow(totalsLayout, 1);
            var totalsContent = new StackLayout { Margin = new Thickness(3d, 19d, 0d, 0d) };
            totalsContent.Children.Add(new Label
            {
                Text = "Tổng hợp tồn kho",
                Margin = new Thickness(3d),
                Style = (Style)FindResource("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            });
            totalsContent.Children.Add(CreateTotalRow("Tổng lượng nhập", "TotalQuantityInEx"));
            totalsContent.Children.Add(CreateTotalRow("Tổng lượng xuất", "TotalQuantityOutEx"));
            totalsContent.Children.Add(CreateTotalRow("Tổng lượng tồn", "TotalQuantityEx"));
            totalsLayout.Children.Add(totalsContent);
            grdAll.Children.Add(totalsLayout);

            // Details
            var detailLayout = new StackLayout { Margin = new Thickness(3d, 19d, 0d, 0d) };
            Grid.SetRow(detailLayout, 2);
            detailLayout.Children.Add(new Label
            {
                Text = "Chi tiết tồn kho",
                Margin = new Thickness(3d),
                Style = (Style)FindResource("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            });

            dataGrid = new SfDataGrid
            {
                Margin = new Thickness(3d, 0d, 9d, 0d),
                AllowGroupExpandCollapse = true,
                AllowDraggingColumn = true,
                AllowSorting = true,
                RowHeight = 20d,
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None,
                ColumnSizer = ColumnSizer.Star
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "InStockItems");
            dataGrid.AutoGenerateColumns = false;
            dataGrid.Columns.Add(CreateColumn("Tên hàng", "Name", ColumnSizer.Star, TextAlignment.Start, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateColumn("ĐVT", "UnitName", ColumnSizer.Auto, null, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateColumn("SL nhập", "QuantityIn", ColumnSizer.Auto, TextAlignment.Center, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateColumn("SL xuất", "QuantityOut", ColumnSizer.Auto, TextAlignment.Center, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateColumn("SL tồn", "Quantity", ColumnSizer.Auto, TextAlignment.Center, fontFamilyName, gridFontSizeOnDevice));
            detailLayout.Children.Add(dataGrid);
            grdAll.Children.Add(detailLayout);

            // Filter bar
            var filterGrid = new Grid
            {
                Margin = new Thickness(3d),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(filterGrid, 3);
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var dateGrid = new Grid();
            Grid.SetColumn(dateGrid, 0);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var toDateLabel = new Label
            {
                Text = "Đến ngày:",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("MediumGrayLabelStyle")
            };
            Grid.SetColumn(toDateLabel, 0);
            dateGrid.Children.Add(toDateLabel);

            dtToDate = new DatePicker();
            Grid.SetColumn(dtToDate, 1);
            dtToDate.SetBinding(DatePicker.DateProperty, "ToDate");
            dtToDate.Style = (Style)FindResource("MediumBlackLabelStyle");
            dateGrid.Children.Add(dtToDate);

            var searchButton = new Button();
            Grid.SetColumn(searchButton, 2);
            searchButton.SetBinding(Button.TextProperty, new Binding(".", source: IconFont.DatabaseSearch));
            searchButton.Style = (Style)FindResource("IconButtonPrimary19");
            searchButton.SetBinding(Button.CommandProperty, "LoadDataCommand");
            dateGrid.Children.Add(searchButton);

            filterGrid.Children.Add(dateGrid);
            grdAll.Children.Add(filterGrid);

            Content = grdAll;
        }

        private StackLayout CreateTotalRow(string caption, string valuePath)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(3d, 0d, 9d, 0d)
            };

            var captionLabel = new Label
            {
                Text = caption,
                Style = (Style)FindResource("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(captionLabel, 0);
            row.Children.Add(captionLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            // The path resolves against the view model, so each row shows one of its total
            // properties.
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueLabel.Style = (Style)FindResource("MediumBlackLabelStyle");
            valueLabel.FontAttributes = FontAttributes.Bold;
            // EndAndExpand takes the remaining horizontal space and pushes the value to the row's
            // right edge, opposite its caption.
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            row.Children.Add(valueLabel);

            return row;
        }

        private GridTextColumn CreateColumn(string headerText, string mappingName, ColumnSizer columnSizer, TextAlignment? textAlignment, string fontFamily, double fontSize)
        {
            var column = new GridTextColumn
            {
                HeaderText = headerText,
                MappingName = mappingName,
                FontAttribute = FontAttributes.None,
                ColumnSizer = columnSizer
            };
            // A null alignment leaves the grid column's default alignment, which is used for the
            // unit column.
            if (textAlignment.HasValue)
                column.TextAlignment = textAlignment.Value;
            column.LoadUIView = true;
            column.HeaderFont = fontFamily;
            column.HeaderCellTextSize = fontSize;
            column.RecordFont = fontFamily;
            column.CellTextSize = fontSize;
            return column;
        }

        /// <summary>
        /// The page's own resources take precedence over application resources with the same key;
        /// null is returned when neither has the key or no application exists.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
