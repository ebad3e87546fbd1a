// Stand-in for Syncfusion.SfDataGrid.XForms.SfDataGrid (assembly Syncfusion.SfDataGrid.XForms): a grid
// that holds its ItemsSource and Columns (made from the record's properties when AutoGenerateColumns is
// on and none are given) and keeps the selected record. GetRowHeight measures a row (row 0 is the
// header, row i the i-th record) from its text. TapRow does what a touch on a record does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Keeps a grid's source, columns and selection. Records is built lazily from ItemsSource, and
    /// when AutoGenerateColumns is on and no columns exist, that build adds a text column for each
    /// public instance property of the first record. Records is dropped whenever ItemsSource or its
    /// collection changes. TapRow and GetRowHeight both read it. This ColumnSizer lacks
    /// Syncfusion's LastColumnFill member.
    /// </summary>
    public enum ColumnSizer
    {
        None,
        Star,
        Auto,
        SizeToHeader
    }

    /// <summary>
    /// Syncfusion's SelectionMode also has Multiple and SingleDeselect, which this stub lacks.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Single
    }

    public delegate void QueryRowHeightEventHandler(object sender, QueryRowHeightEventArgs e);

    public class QueryRowHeightEventArgs : EventArgs
    {
        public QueryRowHeightEventArgs(int rowIndex, double height)
        {
            RowIndex = rowIndex;
            Height = height;
        }

        public int RowIndex { get; }
        public double Height { get; set; }
        public bool Handled { get; set; }
    }

    public class SfDataGrid : View
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(object), null, OnItemsSourceChanged);
        public static readonly BindableProperty AllowGroupExpandCollapseProperty = Create(nameof(AllowGroupExpandCollapse), typeof(bool), false);
        public static readonly BindableProperty AllowDraggingColumnProperty = Create(nameof(AllowDraggingColumn), typeof(bool), false);
        /// <summary>
        /// AllowSorting, AllowGroupExpandCollapse and AllowDraggingColumn are only stored: Records
        /// keeps ItemsSource order, and nothing sorts, groups or moves columns, unlike Syncfusion's
        /// grid.
        /// </summary>
        public static readonly BindableProperty AllowSortingProperty = Create(nameof(AllowSorting), typeof(bool), false);
        public static readonly BindableProperty RowHeightProperty = Create(nameof(RowHeight), typeof(double), 48d);
        public static readonly BindableProperty SelectionModeProperty = Create(nameof(SelectionMode), typeof(SelectionMode), SelectionMode.None);
        public static readonly BindableProperty ColumnSizerProperty = Create(nameof(ColumnSizer), typeof(ColumnSizer), ColumnSizer.None);
        public static readonly BindableProperty AutoGenerateColumnsProperty = Create(nameof(AutoGenerateColumns), typeof(bool), true);
        public static readonly BindableProperty SelectedItemProperty = Create(nameof(SelectedItem), typeof(object), null, null, BindingMode.TwoWay);

        private List<object> records;

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public bool AllowGroupExpandCollapse { get => (bool)GetValue(AllowGroupExpandCollapseProperty); set => SetValue(AllowGroupExpandCollapseProperty, value); }
        public bool AllowDraggingColumn { get => (bool)GetValue(AllowDraggingColumnProperty); set => SetValue(AllowDraggingColumnProperty, value); }
        public bool AllowSorting { get => (bool)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
        public double RowHeight { get => (double)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public ColumnSizer ColumnSizer { get => (ColumnSizer)GetValue(ColumnSizerProperty); set => SetValue(ColumnSizerProperty, value); }
        public bool AutoGenerateColumns { get => (bool)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        /// <summary>The records of ItemsSource in display order.</summary>
        public IReadOnlyList<object> Records => records ?? (records = MakeRecords());

        /// <summary>
        /// This stub never raises QueryRowHeight, whereas Syncfusion's grid raises it for the rows
        /// it lays out so that handlers can set their height.
        /// </summary>
        public event QueryRowHeightEventHandler QueryRowHeight;

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>A touch on a record: it becomes SelectedItem unless SelectionMode is None.</summary>
        public void TapRow(object record)
        {
            if (SelectionMode != SelectionMode.None)
                SelectedItem = record;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, record, Records.ToList().IndexOf(record)));
        }

        /// <summary>
        /// The height a row's text needs (row 0 is the header): its most lines at the cell text size, plus
        /// padding. Columns named in excludedColumns (by MappingName) are not measured.
        /// </summary>
        public double GetRowHeight(int rowIndex, IEnumerable<string> excludedColumns = null)
        {
            IReadOnlyList<object> shown = Records;
            double columnWidth = Width > 0 && Columns.Count > 0 ? Width / Columns.Count : double.PositiveInfinity;
            double height = 0;
            foreach (GridColumn column in Columns.Where(c => excludedColumns == null || !excludedColumns.Contains(c.MappingName)))
            {
                string text = rowIndex == 0 ? column.HeaderText : column.GetCellText(shown[rowIndex - 1]);
                double size = rowIndex == 0 ? column.HeaderCellTextSize : column.CellTextSize;
                int charsPerLine = Math.Max(1, (int)Math.Min(int.MaxValue, columnWidth / (size * 0.55)));
                int lines = (text ?? "").Split('\n').Sum(line => Math.Max(1, (int)Math.Ceiling((double)line.Length / charsPerLine)));
                height = Math.Max(height, lines * size * 1.3 + 8);
            }
            return height;
        }

        private List<object> MakeRecords()
        {
            List<object> made = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            if (AutoGenerateColumns && Columns.Count == 0 && made.Count > 0)
            {
                foreach (PropertyInfo property in made[0].GetType().GetRuntimeProperties().Where(p => p.CanRead && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0))
                    Columns.Add(new GridTextColumn { MappingName = property.Name, HeaderText = property.Name });
            }
            return made;
        }

        private void Refresh()
        {
            records = null;
        }

        private static BindableProperty Create(string name, Type type, object defaultValue, BindableProperty.BindingPropertyChangedDelegate changed = null, BindingMode mode = BindingMode.OneWay)
        {
            return BindableProperty.Create(name, type, typeof(SfDataGrid), defaultValue, mode, propertyChanged: changed);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (SfDataGrid)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= grid.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += grid.OnCollectionChanged;
            grid.Refresh();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }
    }

    /// <summary>GetRowHeight as the app also calls it: SfDataGridHelpers.GetRowHeight(grid, i[, excludedColumns]).</summary>
    public static class SfDataGridHelpers
    {
        public static double GetRowHeight(SfDataGrid dataGrid, int rowIndex, IEnumerable<string> excludedColumns = null)
        {
            return dataGrid.GetRowHeight(rowIndex, excludedColumns);
        }
    }
}
