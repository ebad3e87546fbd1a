// Stand-in for Syncfusion.ListView.XForms.SfListView (assembly Syncfusion.SfListView.XForms): a list
// that holds its ItemsSource, groups it through its DataSource, makes one view per header, group
// header and item from its templates (bound to the list's context, the group, the item), and keeps
// the selected item. TapItem does what a touch does: a group header opens or closes its group when
// AllowGroupExpandCollapse is set, an item becomes SelectedItem; ItemTapped is raised either way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Syncfusion.DataSource;
using Xamarin.Forms;
using ListDataSource = Syncfusion.DataSource.DataSource;

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight
    }

    /// <summary>
    /// Lays out and draws nothing. Views come from the templates only when ItemViews is read, and
    /// then one for every header and item at once. HeaderSize, GroupHeaderSize, HasUnevenRows,
    /// AutoFitMode and IsStickyGroupHeader are stored but never read, where Syncfusion's SfListView
    /// sizes and places its rows by these settings.
    /// </summary>
    public class SfListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(IEnumerable), null, OnItemsSourceChanged);
        public static readonly BindableProperty DataSourceProperty = Create(nameof(DataSource), typeof(ListDataSource), null, OnViewsChanged);
        public static readonly BindableProperty ItemTemplateProperty = Create(nameof(ItemTemplate), typeof(DataTemplate), null, OnViewsChanged);
        public static readonly BindableProperty GroupHeaderTemplateProperty = Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), null, OnViewsChanged);
        public static readonly BindableProperty HeaderTemplateProperty = Create(nameof(HeaderTemplate), typeof(DataTemplate), null, OnViewsChanged);
        public static readonly BindableProperty HeaderSizeProperty = Create(nameof(HeaderSize), typeof(double), 40d);
        public static readonly BindableProperty GroupHeaderSizeProperty = Create(nameof(GroupHeaderSize), typeof(double), 40d);
        public static readonly BindableProperty HasUnevenRowsProperty = Create(nameof(HasUnevenRows), typeof(bool), false);
        public static readonly BindableProperty AllowGroupExpandCollapseProperty = Create(nameof(AllowGroupExpandCollapse), typeof(bool), false);
        public static readonly BindableProperty AutoFitModeProperty = Create(nameof(AutoFitMode), typeof(AutoFitMode), AutoFitMode.None);
        public static readonly BindableProperty IsStickyGroupHeaderProperty = Create(nameof(IsStickyGroupHeader), typeof(bool), false);
        public static readonly BindableProperty SelectedItemProperty = Create(nameof(SelectedItem), typeof(object), null, null, BindingMode.TwoWay);

        private List<View> views;

        public SfListView()
        {
            DataSource = new ListDataSource();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ListDataSource DataSource { get => (ListDataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public double HeaderSize { get => (double)GetValue(HeaderSizeProperty); set => SetValue(HeaderSizeProperty, value); }
        public double GroupHeaderSize { get => (double)GetValue(GroupHeaderSizeProperty); set => SetValue(GroupHeaderSizeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public bool AllowGroupExpandCollapse { get => (bool)GetValue(AllowGroupExpandCollapseProperty); set => SetValue(AllowGroupExpandCollapseProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public bool IsStickyGroupHeader { get => (bool)GetValue(IsStickyGroupHeaderProperty); set => SetValue(IsStickyGroupHeaderProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        /// <summary>Group headers (GroupResult) and items in display order.</summary>
        public IReadOnlyList<object> DisplayItems
        {
            get
            {
                ListDataSource source = DataSource ?? new ListDataSource();
                source.Source = ItemsSource;
                return source.DisplayItems;
            }
        }

        /// <summary>
        /// The views the templates make: the header (bound to the list's context), then one per entry of
        /// DisplayItems, bound to it. They are made when first asked for and kept until the items change.
        /// </summary>
        public IReadOnlyList<View> ItemViews => views ?? (views = MakeViews());

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public void TapItem(object item)
        {
            if (item is GroupResult group)
            {
                if (AllowGroupExpandCollapse && DataSource != null)
                {
                    DataSource.SetExpanded(group, !group.IsExpanded);
                    views = null;
                }
            }
            else
            {
                SelectedItem = item;
            }
            int index = 0;
            foreach (object shown in DisplayItems)
            {
                if (Equals(shown, item))
                    break;
                index++;
            }
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }

        /// <summary>Closes every group.</summary>
        public void CollapseAll()
        {
            if (DataSource == null)
                return;
            DataSource.Source = ItemsSource;
            foreach (GroupResult group in DataSource.Groups)
                DataSource.SetExpanded(group, false);
            views = null;
        }

        /// <summary>Makes the views again from the current items.</summary>
        public void RefreshView()
        {
            // Only drops the cached views, so the next read of ItemViews makes them again; nothing
            // is redrawn, since this stub draws nothing, unlike Syncfusion's RefreshView, which
            // refreshes the shown list.
            views = null;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (views != null && HeaderTemplate != null && views.Count > 0)
                SetInheritedBindingContext(views[0], BindingContext);
        }

        private List<View> MakeViews()
        {
            var made = new List<View>();
            if (HeaderTemplate != null)
                made.Add(MakeView(HeaderTemplate, BindingContext, inherited: true));
            foreach (object item in DisplayItems)
            {
                DataTemplate template = item is GroupResult ? GroupHeaderTemplate : ItemTemplate;
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, this);
                if (template != null)
                    made.Add(MakeView(template, item, inherited: false));
            }
            return made;
        }

        private View MakeView(DataTemplate template, object context, bool inherited)
        {
            object content = template.CreateContent();
            View view = content as View ?? (content as ViewCell)?.View;
            if (view == null)
                throw new InvalidOperationException("SfListView templates must make a View or a ViewCell.");
            view.Parent = this;
            if (inherited)
                SetInheritedBindingContext(view, context);
            else
                view.BindingContext = context;
            return view;
        }

        private static BindableProperty Create(string name, Type type, object defaultValue, BindableProperty.BindingPropertyChangedDelegate changed = null, BindingMode mode = BindingMode.OneWay)
        {
            return BindableProperty.Create(name, type, typeof(SfListView), defaultValue, mode, propertyChanged: changed);
        }

        private static void OnViewsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).views = null;
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= list.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += list.OnCollectionChanged;
            list.views = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            views = null;
        }
    }
}
