// Stand-in for Syncfusion.XForms.ComboBox.SfComboBox (assembly Syncfusion.SfComboBox.XForms): an editable
// drop-down over its DataSource. Choosing an item (SelectedItem) shows its DisplayMemberPath text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    /// <summary>
    /// Keeps the combo box's settings as bindable properties and, whenever SelectedItem changes,
    /// sets Text to that item's DisplayMemberPath text. DataSource, ItemTemplate, TextColor and the
    /// editing, filtering and mode settings are only stored, so nothing lists, filters or suggests
    /// items, unlike Syncfusion's SfComboBox. These enums also hold fewer members than
    /// Syncfusion's, which include Suggest and StartsWith, among others.
    /// </summary>
    public enum ComboBoxMode
    {
        Append,
        SuggestAppend
    }

    public enum SuggestionMode
    {
        Contains
    }

    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty = Create(nameof(DataSource), typeof(IEnumerable), null);
        public static readonly BindableProperty DisplayMemberPathProperty = Create(nameof(DisplayMemberPath), typeof(string), null);
        public static readonly BindableProperty SelectedItemProperty = Create(nameof(SelectedItem), typeof(object), null, BindingMode.TwoWay,
            (b, o, n) => ((SfComboBox)b).Text = ((SfComboBox)b).GetText(n));
        public static readonly BindableProperty TextProperty = Create(nameof(Text), typeof(string), null, BindingMode.TwoWay);
        public static readonly BindableProperty IsEditableModeProperty = Create(nameof(IsEditableMode), typeof(bool), false);
        public static readonly BindableProperty ComboBoxModeProperty = Create(nameof(ComboBoxMode), typeof(ComboBoxMode), ComboBoxMode.Append);
        public static readonly BindableProperty AllowFilteringProperty = Create(nameof(AllowFiltering), typeof(bool), false);
        public static readonly BindableProperty SuggestionModeProperty = Create(nameof(SuggestionMode), typeof(SuggestionMode), SuggestionMode.Contains);
        public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty ItemTemplateProperty = Create(nameof(ItemTemplate), typeof(DataTemplate), null);

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsEditableMode { get => (bool)GetValue(IsEditableModeProperty); set => SetValue(IsEditableModeProperty, value); }
        public ComboBoxMode ComboBoxMode { get => (ComboBoxMode)GetValue(ComboBoxModeProperty); set => SetValue(ComboBoxModeProperty, value); }
        public bool AllowFiltering { get => (bool)GetValue(AllowFilteringProperty); set => SetValue(AllowFilteringProperty, value); }
        public SuggestionMode SuggestionMode { get => (SuggestionMode)GetValue(SuggestionModeProperty); set => SetValue(SuggestionModeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        /// <summary>The text an item shows: its DisplayMemberPath value.</summary>
        public string GetText(object item)
        {
            return item == null ? null : PropertyPath.GetText(item, DisplayMemberPath);
        }

        private static BindableProperty Create(string name, Type type, object defaultValue, BindingMode mode = BindingMode.OneWay, BindableProperty.BindingPropertyChangedDelegate changed = null)
        {
            return BindableProperty.Create(name, type, typeof(SfComboBox), defaultValue, mode, propertyChanged: changed);
        }
    }
}
