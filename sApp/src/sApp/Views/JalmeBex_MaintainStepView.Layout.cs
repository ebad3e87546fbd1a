/*
 * Builds the step maintenance page in code rather than XAML, binding it to a new
 * JalmeBex_MaintainStepViewModel and running its LoadDataCommand each time the page appears. The
 * root grid stacks four parts: a header bar with back button and title, caption-and-entry rows for
 * the current Item, a tappable save card wired to SaveCommand, and an SfDataGrid listing Items.
 * Helper methods build section labels, field rows and grid columns. They look up styles in the
 * page's resources first, then in the application's.
 */
using Corcav.Behaviors;
using elviZo.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_MaintainStepView : ContentPage
    {
        private Grid grdAll;
        /// <summary>
        /// Serves as the caption layout of the name row; every field row binds its caption width
        /// request to this layout's Width, so the captions share one width.
        /// </summary>
        private StackLayout stkStandardWidth;
        /// <summary>
        /// Columns are added by hand in InitializeComponent because column auto-generation is
        /// turned off.
        /// </summary>
        private SfDataGrid dataGrid;

        /// <summary>
        /// Font resources must be added to Resources before FindResource or the platform values are
        /// read, and BindingContext must be set so the later bindings resolve against the view
        /// model.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            SetBinding(TitleProperty, new Binding("PageTitle"));

            var fontFamilyName = new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" };
            Resources.Add("FontFamilyName", fontFamilyName);
            var gridFontSizeOnPlatform = new OnPlatform<double> { Android = 14d, iOS = 12d };
            Resources.Add("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
            var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
            Resources.Add("GridFontSizeOnDevice", gridFontSizeOnDevice);

            BindingContext = new JalmeBex_MaintainStepViewModel();

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Interaction.BehaviorsProperty, behaviors);

            grdAll = new Grid();
            stkStandardWidth = new StackLayout();
            dataGrid = new SfDataGrid();

            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdAll.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header bar
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = FindResource<Color>("PrimaryColor")
            };
            Grid.SetRow(header, 0);
            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = FindResource<Style>("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            header.Children.Add(closeButton);
            var titleLabel = new Label
            {
                Margin = new Thickness(9d),
                Style = FindResource<Style>("LargeLabelStyle2"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("PageTitle"));
            header.Children.Add(titleLabel);
            grdAll.Children.Add(header);

            // Input fields
            var fields = new StackLayout { Margin = new Thickness(0d, 19d, 0d, 0d) };
            Grid.SetRow(fields, 1);
            fields.Children.Add(CreateSectionLabel("Bước bảo trì"));
            fields.Children.Add(CreateFieldRow(new StackLayout(), "Mã bước bảo trì", true, "Item.Code"));
            fields.Children.Add(CreateFieldRow(stkStandardWidth, "Tên bước bảo trì", true, "Item.Name"));
            fields.Children.Add(CreateFieldRow(new StackLayout(), "Thứ tự bước", true, "Item.StepOrder"));
            fields.Children.Add(CreateFieldRow(new StackLayout(), "Ghi chú", false, "Item.Note"));
            grdAll.Children.Add(fields);

            // Save button
            var actions = new Grid();
            Grid.SetRow(actions, 2);
            actions.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto");
            var saveFrame = new Frame
            {
                Style = FindResource<Style>("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(saveFrame, 1);
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SaveCommand"));
            saveFrame.GestureRecognizers.Add(saveTap);
            var saveContent = new StackLayout
            {
                Style = FindResource<Style>("CardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var saveIcon = new Label
            {
                Style = FindResource<Style>("IconLabel19"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            saveIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ContentSave));
            saveContent.Children.Add(saveIcon);
            saveContent.Children.Add(new Label
            {
                Text = "Lưu",
                Style = FindResource<Style>("MediumLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            saveFrame.Content = saveContent;
            actions.Children.Add(saveFrame);
            grdAll.Children.Add(actions);

            // Step list
            var list = new StackLayout { Margin = new Thickness(0d, 19d, 0d, 0d) };
            Grid.SetRow(list, 3);
            list.Children.Add(CreateSectionLabel("Danh sách bước bảo trì"));

            dataGrid.Margin = new Thickness(3d, 0d, 9d, 0d);
            dataGrid.SetValue(SfDataGrid.AllowGroupExpandCollapseProperty, true);
            dataGrid.SetValue(SfDataGrid.AllowDraggingColumnProperty, true);
            dataGrid.SetValue(SfDataGrid.AllowSortingProperty, true);
            dataGrid.SetValue(SfDataGrid.RowHeightProperty, 20d);
            dataGrid.SetValue(SfDataGrid.SelectionModeProperty, Syncfusion.SfDataGrid.XForms.SelectionMode.None);
            dataGrid.SetValue(SfDataGrid.ColumnSizerProperty, ColumnSizer.Star);
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Items"));
            dataGrid.SetValue(SfDataGrid.AutoGenerateColumnsProperty, false);

            string gridFont = fontFamilyName;
            double gridFontSize = gridFontSizeOnDevice;
            dataGrid.Columns.Add(CreateTextColumn("Mã bước", "Code", true, ColumnSizer.Star, gridFont, gridFontSize));
            dataGrid.Columns.Add(CreateTextColumn("Tên bước", "Name", true, ColumnSizer.Star, gridFont, gridFontSize));
            dataGrid.Columns.Add(CreateTextColumn("Ghi chú", "Note", false, ColumnSizer.None, gridFont, gridFontSize));
            list.Children.Add(dataGrid);
            grdAll.Children.Add(list);

            Content = grdAll;
        }

        private Label CreateSectionLabel(string text)
        {
            // Shared heading style for the form and list sections.
            return new Label
            {
                Text = text,
                Margin = new Thickness(3d),
                Style = FindResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
        }

        /// <summary>
        /// Builds a three-column row: an empty auto column 0, the caption at column 1 and an entry
        /// filling the star column 2. The entry's binding path is relative to the page's
        /// BindingContext, e.g. "Item.Code" binds to the view model's Item.Code.
        /// </summary>
        private Grid CreateFieldRow(StackLayout captionLayout, string caption, bool required, string path)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Grid.SetColumn(captionLayout, 1);
            captionLayout.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: stkStandardWidth));
            captionLayout.Orientation = StackOrientation.Horizontal;
            captionLayout.Children.Add(new Label
            {
                Text = caption,
                Style = FindResource<Style>("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            // Required fields get a red asterisk after the caption.
            if (required)
            {
                captionLayout.Children.Add(new Label
                {
                    Text = "*",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.Red
                });
            }
            row.Children.Add(captionLayout);

            var entry = new SEntry
            {
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                ReturnType = ReturnType.Next,
                Style = FindResource<Style>("MediumEntryStyle"),
                Margin = new Thickness(9d)
            };
            Grid.SetColumn(entry, 2);
            entry.SetBinding(Entry.TextProperty, new Binding(path));
            row.Children.Add(entry);

            return row;
        }

        /// <summary>
        /// When alignStart is false, the column keeps the grid's default text alignment.
        /// </summary>
        private static GridTextColumn CreateTextColumn(string headerText, string mappingName, bool alignStart, ColumnSizer sizer, string font, double fontSize)
        {
            var column = new GridTextColumn();
            column.SetValue(GridColumn.HeaderTextProperty, headerText);
            column.SetValue(GridColumn.MappingNameProperty, mappingName);
            column.SetValue(GridColumn.FontAttributeProperty, FontAttributes.None);
            if (alignStart)
            {
                column.SetValue(GridColumn.TextAlignmentProperty, TextAlignment.Start);
            }
            column.SetValue(GridColumn.ColumnSizerProperty, sizer);
            column.LoadUIView = true;
            column.HeaderFont = font;
            column.HeaderCellTextSize = fontSize;
            column.RecordFont = font;
            column.CellTextSize = fontSize;
            return column;
        }

        private T FindResource<T>(string key)
        {
            object value;
            // Page resources win over application resources with the same key; Application.Current
            // may be null, so it is checked first.
            if (Resources.TryGetValue(key, out value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                // Throws InvalidCastException if the stored value is not a T.
                return (T)value;
            }
            // A missing key yields null for Style and a default Color for Color.
            return default(T);
        }
    }
}
