/*
 * Builds a return report page in code: a header with a back button, two totals, a detail grid and
 * a date-range footer. Every part binds by property name to the JalmeBex_ReturnReportViewModel set
 * as BindingContext. The page's Appearing event and the search button both run
 * LoadReturnReportCommand, so the report loads when shown and reloads after the dates change. Each
 * re-layout of the root grid passes its height to the view model so it can resize.
 */
using Corcav.Behaviors;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TabView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnReportView : ContentPage
    {
        private Grid grdAll;
        private SfDataGrid dataGrid;
        private DatePicker dtFromDate;
        private DatePicker dtToDate;

        public JalmeBex_ReturnReportView(bool _isNewData, Model.Appro _item)
        {
            InitializeComponent();

            // This runs after InitializeComponent, so every binding made there, including the
            // Appearing command, resolves against this new view model.
            BindingContext = ViewModel = new ViewModel.JalmeBex_ReturnReportViewModel();
        }

        #region [----- LAYOUT -----]

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Báo cáo xuất hàng";

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, "LoadReturnReportCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var fontFamilyName = new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" };
            var gridFontSizeOnPlatform = new OnPlatform<double> { Android = 14d, iOS = 12d };
            var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            Resources.Add("FontFamilyName", fontFamilyName);
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);

            grdAll = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Header
            var backButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = GetAppResource<Style>("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            backButton.SetBinding(Button.CommandProperty, "CloseCommand");
            Grid.SetColumn(backButton, 0);

            var titleLabel = new Label
            {
                Text = "Báo cáo xuất hàng",
                Style = GetAppResource<Style>("LargeLabelStyle2"),
                TextColor = GetAppResource<Color>("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);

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
            headerGrid.Children.Add(backButton);
            headerGrid.Children.Add(titleLabel);

            var headerStack = new StackLayout
            {
                BackgroundColor = GetAppResource<Color>("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            headerStack.Children.Add(headerGrid);
            Grid.SetRow(headerStack, 0);
            grdAll.Children.Add(headerStack);

            // Summary
            var summaryStack = new StackLayout { Margin = new Thickness(3d, 19d, 0d, 0d) };
            summaryStack.Children.Add(new Label
            {
                Text = "Tổng hợp xuất hàng",
                Margin = new Thickness(3d),
                Style = GetAppResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            });
            summaryStack.Children.Add(CreateTotalRow("Tổng số lượng", "TotalQuantityEx"));
            summaryStack.Children.Add(CreateTotalRow("Tổng số tiền", "TotalAmountEx"));
            Grid.SetRow(summaryStack, 1);
            grdAll.Children.Add(summaryStack);

            // Detail
            var detailStack = new StackLayout { Margin = new Thickness(3d, 19d, 0d, 0d) };
            detailStack.Children.Add(new Label
            {
                Text = "Chi tiết xuất hàng",
                Margin = new Thickness(3d),
                Style = GetAppResource<Style>("LargeLabelStyle"),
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
                ColumnSizer = ColumnSizer.Star,
                AutoGenerateColumns = false
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "DetailItems");
            dataGrid.Columns.Add(CreateTextColumn("Tên hàng", "Name", ColumnSizer.Star, TextAlignment.Start, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateTextColumn("ĐVT", "UnitName", ColumnSizer.Auto, null, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateTextColumn("Đơn giá", "PriceOutEx", ColumnSizer.Auto, TextAlignment.End, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateTextColumn("Số lượng", "QuantityEx", ColumnSizer.Auto, TextAlignment.Center, fontFamilyName, gridFontSizeOnDevice));
            dataGrid.Columns.Add(CreateTextColumn("Thành tiền", "AmountEx", ColumnSizer.Auto, TextAlignment.End, fontFamilyName, gridFontSizeOnDevice));
            detailStack.Children.Add(dataGrid);
            Grid.SetRow(detailStack, 2);
            grdAll.Children.Add(detailStack);

            // Date filter
            var fromLabel = new Label
            {
                Text = "Từ:",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = GetAppResource<Style>("MediumGrayLabelStyle")
            };
            Grid.SetColumn(fromLabel, 0);

            dtFromDate = new DatePicker { Style = GetAppResource<Style>("MediumBlackLabelStyle") };
            dtFromDate.SetBinding(DatePicker.DateProperty, "FromDate");
            Grid.SetColumn(dtFromDate, 1);

            var toLabel = new Label
            {
                Text = "Đến:",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = GetAppResource<Style>("MediumGrayLabelStyle")
            };
            Grid.SetColumn(toLabel, 2);

            dtToDate = new DatePicker { Style = GetAppResource<Style>("MediumBlackLabelStyle") };
            dtToDate.SetBinding(DatePicker.DateProperty, "ToDate");
            Grid.SetColumn(dtToDate, 3);

            var searchButton = new Button { Style = GetAppResource<Style>("IconButtonPrimary19") };
            searchButton.SetBinding(Button.TextProperty, new Binding { Source = IconFont.DatabaseSearch });
            searchButton.SetBinding(Button.CommandProperty, "LoadReturnReportCommand");
            Grid.SetColumn(searchButton, 4);

            var filterGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetColumn(filterGrid, 0);
            filterGrid.Children.Add(fromLabel);
            filterGrid.Children.Add(dtFromDate);
            filterGrid.Children.Add(toLabel);
            filterGrid.Children.Add(dtToDate);
            filterGrid.Children.Add(searchButton);

            var footerGrid = new Grid
            {
                Margin = new Thickness(3d),
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            footerGrid.Children.Add(filterGrid);
            Grid.SetRow(footerGrid, 3);
            grdAll.Children.Add(footerGrid);

            grdAll.LayoutChanged += grdAll_LayoutChanged;
            Content = grdAll;
        }

        /// <summary>
        /// Returns a horizontal row with the caption on the left and the bound value pushed to the
        /// right edge by EndAndExpand.
        /// </summary>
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
                Style = GetAppResource<Style>("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(captionLabel, 0);
            row.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Style = GetAppResource<Style>("MediumBlackLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            Grid.SetColumn(valueLabel, 1);
            row.Children.Add(valueLabel);

            return row;
        }

        /// <summary>
        /// The font arguments arrive as OnPlatform/OnIdiom values converted implicitly, so an
        /// Android tablet gets Arial.ttf at 24. A null alignment, as for the unit column, keeps the
        /// column's default.
        /// </summary>
        private GridTextColumn CreateTextColumn(string headerText, string mappingName, ColumnSizer columnSizer, TextAlignment? textAlignment, string fontFamily, double fontSize)
        {
            var column = new GridTextColumn
            {
                HeaderText = headerText,
                MappingName = mappingName,
                FontAttribute = FontAttributes.None,
                ColumnSizer = columnSizer,
                LoadUIView = true,
                HeaderFont = fontFamily,
                HeaderCellTextSize = fontSize,
                RecordFont = fontFamily,
                CellTextSize = fontSize
            };
            if (textAlignment.HasValue)
                column.TextAlignment = textAlignment.Value;
            return column;
        }

        /// <summary>
        /// A missing key or a value of another type makes the cast throw.
        /// </summary>
        private static T GetAppResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        #endregion

        #region [----- DATA COMMON -----]

        private void grdAll_LayoutChanged(object sender, EventArgs e)
        {
            try
            {
                Grid grdResult = ((Grid)sender);
                // Comparing before assigning means the view model recalculates only on a real
                // change: a second layout at the same height does nothing, and the initial
                // unlaid-out height fails the > 0 test.
                if (grdResult != null && grdResult.Height > 0 && ViewModel.ctl_Height != grdResult.Height)
                {
                    ViewModel.ctl_Height = grdResult.Height;
                    ViewModel.ctl_ChangeHeight();
                }

                if (grdAll != null && grdAll.Height > 0 && ViewModel.mHeight != grdAll.Height)
                {
                    ViewModel.mHeight = grdAll.Height;
                    ViewModel.table_ChangeHeight();
                }
            }
            catch (Exception) { }
        }

        #endregion
    }
}
