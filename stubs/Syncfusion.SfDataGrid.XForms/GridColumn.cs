// Stand-in for Syncfusion.SfDataGrid.XForms' columns and cell (GridColumn, GridTextColumn, GridCell): a
// column names a header and the record property it shows (MappingName) and reads that cell's text.
using Syncfusion.StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Holds a column's header, its MappingName and its styling settings as bindable properties,
    /// and reads a record's cell text by MappingName. The font, size, alignment, sizer, LoadUIView
    /// and CellStyle values are only stored, because nothing in this stub draws cells, whereas
    /// Syncfusion's grid applies them to the cells it renders. GridCell likewise only stores
    /// Foreground.
    /// </summary>
    public class GridColumn : BindableObject
    {
        public static readonly BindableProperty HeaderTextProperty = Create(nameof(HeaderText), typeof(string), null);
        public static readonly BindableProperty MappingNameProperty = Create(nameof(MappingName), typeof(string), null);
        public static readonly BindableProperty FontAttributeProperty = Create(nameof(FontAttribute), typeof(FontAttributes), FontAttributes.None);
        public static readonly BindableProperty HeaderFontAttributeProperty = Create(nameof(HeaderFontAttribute), typeof(FontAttributes), FontAttributes.Bold);
        public static readonly BindableProperty TextAlignmentProperty = Create(nameof(TextAlignment), typeof(TextAlignment), TextAlignment.Start);
        public static readonly BindableProperty ColumnSizerProperty = Create(nameof(ColumnSizer), typeof(ColumnSizer), ColumnSizer.None);
        public static readonly BindableProperty HeaderCellTextSizeProperty = Create(nameof(HeaderCellTextSize), typeof(double), 14d);
        public static readonly BindableProperty CellTextSizeProperty = Create(nameof(CellTextSize), typeof(double), 14d);
        public static readonly BindableProperty LoadUIViewProperty = Create(nameof(LoadUIView), typeof(bool), false);
        public static readonly BindableProperty HeaderFontProperty = Create(nameof(HeaderFont), typeof(string), null);
        public static readonly BindableProperty RecordFontProperty = Create(nameof(RecordFont), typeof(string), null);
        public static readonly BindableProperty CellStyleProperty = Create(nameof(CellStyle), typeof(Style), null);

        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public string MappingName { get => (string)GetValue(MappingNameProperty); set => SetValue(MappingNameProperty, value); }
        public FontAttributes FontAttribute { get => (FontAttributes)GetValue(FontAttributeProperty); set => SetValue(FontAttributeProperty, value); }
        public FontAttributes HeaderFontAttribute { get => (FontAttributes)GetValue(HeaderFontAttributeProperty); set => SetValue(HeaderFontAttributeProperty, value); }
        public TextAlignment TextAlignment { get => (TextAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }
        public ColumnSizer ColumnSizer { get => (ColumnSizer)GetValue(ColumnSizerProperty); set => SetValue(ColumnSizerProperty, value); }
        public double HeaderCellTextSize { get => (double)GetValue(HeaderCellTextSizeProperty); set => SetValue(HeaderCellTextSizeProperty, value); }
        public double CellTextSize { get => (double)GetValue(CellTextSizeProperty); set => SetValue(CellTextSizeProperty, value); }
        public bool LoadUIView { get => (bool)GetValue(LoadUIViewProperty); set => SetValue(LoadUIViewProperty, value); }
        public string HeaderFont { get => (string)GetValue(HeaderFontProperty); set => SetValue(HeaderFontProperty, value); }
        public string RecordFont { get => (string)GetValue(RecordFontProperty); set => SetValue(RecordFontProperty, value); }
        public Style CellStyle { get => (Style)GetValue(CellStyleProperty); set => SetValue(CellStyleProperty, value); }

        /// <summary>The text of this column's cell in a record.</summary>
        public string GetCellText(object record)
        {
            return PropertyPath.GetText(record, MappingName);
        }

        private static BindableProperty Create(string name, System.Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(GridColumn), defaultValue);
        }
    }

    public class GridTextColumn : GridColumn
    {
    }

    /// <summary>A grid cell; CellStyle styles target it (its Foreground is the text colour).</summary>
    public class GridCell : View
    {
        public static readonly BindableProperty ForegroundProperty = BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(GridCell), Color.Default);

        public Color Foreground { get => (Color)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }
    }
}
