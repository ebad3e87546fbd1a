// Stands in for the phone's screen: the pages on top, their toolbar items and tabs, each visible element with
// its type, x:Name, text, placeholder and value, list items through their item templates, the top popup and the
// alert on top, as indented text; and what a touch on each thing does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.StandIn;
using Syncfusion.XForms.ProgressBar;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace Host
{
    // One thing on the screen, inside its parent, and what a touch on it does (given the element under the finger).
    public sealed class Node
    {
        public Element Element;
        public Node Parent;
        public string Name, Text, Placeholder;
        public int? Index;
        public Action<Element> Tap, Hold;
        public Action<string> Type, Select;

        // The node that takes a touch made on this one: itself or the nearest one around it that can.
        public Node Taker(Func<Node, Action<Element>> touch)
        {
            var node = this;
            while (node != null && touch(node) == null)
            {
                node = node.Parent;
            }
            return node;
        }

        public bool Enabled => !(Element is VisualElement visual && !visual.IsEnabled) && !(Element is MenuItem item && !item.IsEnabled);
    }

    // One row of a list-like control: its view (made from the item template and bound to the item) or its text,
    // and what touching it does.
    public sealed class ListItem
    {
        public object Item;
        public View View;
        public string Text;
        public Action Tap;
        public bool Header, Selected;
    }

    public sealed class ScreenText
    {
        // How list-like controls show their rows: each gives the rows of a control it knows, or null.
        // A stand-in list control (SfListView, SfDataGrid ...) is added here.
        public static readonly List<Func<View, IList<ListItem>>> Lists = new List<Func<View, IList<ListItem>>> { ListViewRows, ItemsViewRows, SfListViewRows, SfDataGridRows, SfTabViewRows, SfChartRows, TemplatedRows };

        static readonly MethodInfo NameOf = typeof(NameScope).GetMethod("NameOf", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly ConditionalWeakTable<Element, Dictionary<(DataTemplate, object), View>> Realized = new ConditionalWeakTable<Element, Dictionary<(DataTemplate, object), View>>();

        readonly StringBuilder text = new StringBuilder();
        readonly List<NameScope> scopes = new List<NameScope>();
        public readonly List<Node> Nodes = new List<Node>();
        int touchFrom;

        public ScreenText(Phone phone)
        {
            var depth = 0;
            foreach (var page in phone.Pages())
            {
                Page(page, depth++, page == phone.App.MainPage ? "" : phone.App.MainPage.Navigation.ModalStack.Contains(page) ? "modal " : "");
            }
            var popups = Phone.Popups();
            if (popups.Count > 0)
            {
                touchFrom = Nodes.Count;
                Page(popups[popups.Count - 1], 0, "popup ");
            }
            switch (phone.Alert)
            {
                case AlertArguments a:
                    Line(0, "ALERT" + Quote(a.Title) + Quote(a.Message) + Buttons(a.Accept, a.Cancel));
                    break;
                case ActionSheetArguments s:
                    Line(0, "ACTIONS" + Quote(s.Title) + Buttons(s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).ToArray()));
                    break;
                case PromptArguments p:
                    Line(0, "PROMPT" + Quote(p.Title) + Quote(p.Message) + " text:" + Quote(phone.Prompted ?? p.InitialValue) + " (" + p.Placeholder + ")" + Buttons(p.Accept, p.Cancel));
                    break;
            }
        }

        public string Text => text.ToString();

        // The thing a command means: by x:Name, by its index in a list, by its text or placeholder, an entry, editor
        // or picker by the text of the label just before it in its layout, or by a part of its text; only among the
        // top popup's things when a popup is shown.
        public Node Find(string key, Func<Node, bool> can, bool loose = true)
        {
            var nodes = Nodes.Skip(touchFrom).Where(can).ToList();
            bool Is(string s) => string.Equals(s?.Trim(), key, StringComparison.OrdinalIgnoreCase);
            bool Labelled(Node n) => (n.Element is Entry || n.Element is Editor || n.Element is Picker) && n.Element.Parent is Layout<View> layout
                && layout.Children.IndexOf((View)n.Element) is var i && i > 0 && layout.Children[i - 1] is Label label && Is(label.Text);
            return nodes.FirstOrDefault(n => n.Name == key)
                ?? nodes.FirstOrDefault(n => n.Index != null && n.Index.ToString() == key)
                ?? nodes.FirstOrDefault(n => Is(n.Text) || Is(n.Placeholder))
                ?? nodes.FirstOrDefault(Labelled)
                ?? (loose ? nodes.FirstOrDefault(n => n.Text != null && n.Text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0) : null);
        }

        void Page(Page page, int depth, string mark)
        {
            var own = NameScope.GetNameScope(page) as NameScope;
            if (own != null)
            {
                scopes.Add(own);
            }
            var line = mark + page.GetType().Name + Quote(page.Title);
            if (page is NavigationPage navigation)
            {
                line += navigation.Navigation.NavigationStack.Count > 1 ? " (back)" : "";
            }
            Line(depth, line);
            if (page is MultiPage<Page> tabs)
            {
                var titles = tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title);
                Line(depth + 1, "tabs: " + string.Join(" | ", titles));
                Nodes.Add(new Node { Element = page, Name = Name(page) ?? "tabs", Select = s => tabs.CurrentPage = Pick(tabs.Children, s, c => c.Title) ?? tabs.CurrentPage });
                foreach (var child in tabs.Children)
                {
                    Nodes.Add(new Node { Element = child, Text = child.Title, Tap = _ => tabs.CurrentPage = child });
                }
            }
            if (page.ToolbarItems.Count > 0)
            {
                Line(depth + 1, "toolbar: " + string.Join(" ", page.ToolbarItems.Select(t => "[" + t.Text + "]")));
                foreach (var item in page.ToolbarItems)
                {
                    Nodes.Add(new Node { Element = item, Name = Name(item), Text = item.Text, Tap = _ => ((IMenuItemController)item).Activate() });
                }
            }
            if (!(page is IPageContainer<Page>))
            {
                foreach (var child in page.LogicalChildren)
                {
                    Walk(child, depth + 1, null);
                }
            }
            if (own != null)
            {
                scopes.Remove(own);
            }
        }

        void Walk(Element element, int depth, Node parent)
        {
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible || element is Page)
            {
                return;
            }
            var node = new Node { Element = element, Parent = parent, Name = Name(element), Tap = Touch(element, Taps), Hold = Touch(element, Holds) };
            var own = NameScope.GetNameScope(element) as NameScope;
            if (own != null)
            {
                scopes.Add(own);
            }
            var value = Describe(element, node);
            Nodes.Add(node);
            var line = element.GetType().Name + (node.Name == null ? "" : " #" + node.Name) + Quote(node.Text)
                + (string.IsNullOrEmpty(node.Placeholder) ? "" : " (" + node.Placeholder + ")") + (value == null ? "" : (element is StepView ? " " : " = ") + value)
                + (visual != null && !visual.IsEnabled ? " [disabled]" : "") + (element is View v && v.GestureRecognizers.Any() || node.Tap != null && element is Layout ? " (tap)" : "");
            Line(depth, line);
            var rows = element is View view ? Lists.Select(l => l(view)).FirstOrDefault(r => r != null) : null;
            if (rows != null)
            {
                var index = 0;
                node.Select = s => Pick(rows.Where(r => !r.Header).ToList(), s, r => r.Text ?? Texts(r.View))?.Tap?.Invoke();
                foreach (var row in rows)
                {
                    var item = new Node { Element = element, Parent = node, Text = row.Text, Tap = row.Tap == null ? (Action<Element>)null : _ => row.Tap(), Index = row.Header ? (int?)null : index++ };
                    Nodes.Add(item);
                    Line(depth + 1, (row.Header ? "--" : "[" + item.Index + "]" + (row.Selected ? "*" : "")) + Quote(row.Text));
                    if (row.View != null)
                    {
                        Walk(row.View, depth + 2, item);
                    }
                }
            }
            else
            {
                foreach (var child in element.LogicalChildren)
                {
                    Walk(child, depth + 1, node);
                }
            }
            if (own != null)
            {
                scopes.Remove(own);
            }
        }

        // Fills the node's text and placeholder, and gives the element's value.
        static string Describe(Element element, Node node)
        {
            switch (element)
            {
                case Label label:
                    node.Text = label.FormattedText?.ToString() ?? label.Text;
                    return null;
                case Button button:
                    node.Text = button.Text;
                    return null;
                case Entry entry:
                    node.Text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    node.Placeholder = entry.Placeholder;
                    // Typing sets the whole text in one step, so TextChanged fires once with the
                    // full string and the control never takes focus. A device raises TextChanged
                    // once per keystroke and fires Focused and Unfocused around the typing. The
                    // same holds for the editor and search bar below.
                    node.Type = s => entry.Text = s;
                    return null;
                case Editor editor:
                    node.Text = editor.Text;
                    node.Placeholder = editor.Placeholder;
                    node.Type = s => editor.Text = s;
                    return null;
                case SearchBar search:
                    node.Text = search.Text;
                    node.Placeholder = search.Placeholder;
                    node.Type = s => search.Text = s;
                    return null;
                case Picker picker:
                    node.Placeholder = picker.Title;
                    node.Select = s => picker.SelectedIndex = picker.Items.IndexOf(Pick(picker.Items, s, i => i));
                    return (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? Quote(picker.Items[picker.SelectedIndex]).Trim() : "none")
                        + " of " + string.Join(" | ", picker.Items);
                case DatePicker date:
                    node.Type = s => date.Date = DateTime.Parse(s, CultureInfo.InvariantCulture);
                    return date.Date.ToString(date.Format);
                case TimePicker time:
                    node.Type = s => time.Time = TimeSpan.Parse(s, CultureInfo.InvariantCulture);
                    return DateTime.Today.Add(time.Time).ToString(time.Format);
                case Switch toggle:
                    return toggle.IsToggled ? "on" : "off";
                case CheckBox check:
                    return check.IsChecked ? "[x]" : "[ ]";
                case RadioButton radio:
                    node.Text = radio.Content?.ToString();
                    return radio.IsChecked ? "(o)" : "( )";
                case Stepper stepper:
                    node.Type = s => stepper.Value = double.Parse(s, CultureInfo.InvariantCulture);
                    return stepper.Value.ToString();
                case Slider slider:
                    node.Type = s => slider.Value = double.Parse(s, CultureInfo.InvariantCulture);
                    return slider.Value.ToString();
                case ProgressBar progress:
                    return progress.Progress.ToString();
                case StepView step:
                    // The status, then the two texts, their line breaks and indents shown as single spaces.
                    return step.Status + string.Concat(new[] { step.PrimaryFormattedText, step.SecondaryFormattedText }
                        .Select(t => Quote(string.Join(" ", (t?.ToString() ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries)))));
                case ActivityIndicator busy:
                    return busy.IsRunning ? "running" : "stopped";
                case Image image:
                    return Source(image.Source);
                case ImageButton imageButton:
                    return Source(imageButton.Source);
                case WebView web:
                    return (web.Source as UrlWebViewSource)?.Url ?? (web.Source != null ? "html" : null);
                default:
                    return null;
            }
        }

        // XLabs' gesture names for a tap and for a long press.
        static readonly string[] Taps = { "Tap", "SingleTap", "Singletap", "SingleTapConfirmed", "OneTap", "OneFingerSingleTap", "Tapped" };
        static readonly string[] Holds = { "LongPress", "LongTap", "Long", "OneFingerLongPress" };

        // What a finger on the element does (a tap, or a long press with the gestures given), if anything.
        static Action<Element> Touch(Element element, string[] gestures)
        {
            switch (element)
            {
                case GesturesContentView view:
                    var gesture = Gestures.GetInterests(view)?.Select(i => (GestureType?)i.GestureType).FirstOrDefault(g => gestures.Contains(g.ToString()));
                    return gesture == null ? (Action<Element>)null : touched => view.ReportGesture(gesture.Value, touched);
                case Element _ when gestures == Holds:
                    return null;
                case Button button:
                    return _ => button.SendClicked();
                case ImageButton imageButton:
                    return _ => imageButton.SendClicked();
                case Switch toggle:
                    return _ => toggle.IsToggled = !toggle.IsToggled;
                case CheckBox check:
                    return _ => check.IsChecked = !check.IsChecked;
                case RadioButton radio:
                    return _ => radio.IsChecked = true;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    return _ =>
                    {
                        // One tap command fires every tap recognizer on the view, whatever its
                        // NumberOfTapsRequired. On a device, a recognizer that needs two taps
                        // fires only after the second.
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        {
                            tap.SendTapped(view);
                        }
                    };
                default:
                    return null;
            }
        }

        // ListView: its cells, grouped under their headers where it groups; a touch taps the row.
        static IList<ListItem> ListViewRows(View view)
        {
            if (!(view is ListView list))
            {
                return null;
            }
            var rows = new List<ListItem>();
            if (list.Header is View header)
            {
                rows.Add(new ListItem { View = header, Header = true });
            }
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    rows.Add(Row(group.HeaderContent, null));
                    rows[rows.Count - 1].Header = true;
                    for (var i = 0; i < group.Count; i++)
                    {
                        int gi = g, ii = i;
                        var cell = group[i];
                        rows.Add(Row(cell, () => list.NotifyRowTapped(gi, ii, cell)));
                    }
                }
            }
            else
            {
                for (var i = 0; i < cells.Count; i++)
                {
                    int ii = i;
                    var cell = cells[i];
                    rows.Add(Row(cell, () => list.NotifyRowTapped(ii, cell)));
                }
            }
            if (list.Footer is View footer)
            {
                rows.Add(new ListItem { View = footer, Header = true });
            }
            return rows;

            ListItem Row(Cell cell, Action tap)
            {
                var row = new ListItem { Item = cell?.BindingContext, Tap = tap, Selected = cell?.BindingContext != null && cell.BindingContext == list.SelectedItem };
                switch (cell)
                {
                    case ViewCell viewCell:
                        row.View = viewCell.View;
                        break;
                    case TextCell textCell:
                        row.Text = textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail);
                        break;
                    case SwitchCell switchCell:
                        row.Text = switchCell.Text + (switchCell.On ? " on" : " off");
                        break;
                    case EntryCell entryCell:
                        row.Text = entryCell.Label + " " + entryCell.Text;
                        break;
                }
                return row;
            }
        }

        // CollectionView, CarouselView: items through the item template, under group headers where grouped; a
        // touch selects the item where the view selects.
        static IList<ListItem> ItemsViewRows(View view)
        {
            if (!(view is ItemsView items))
            {
                return null;
            }
            var rows = new List<ListItem>();
            var selectable = items as SelectableItemsView;
            var grouped = items as GroupableItemsView;
            foreach (var row in items.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                if (grouped != null && grouped.IsGrouped && row is IEnumerable group)
                {
                    var header = Realize(grouped.GroupHeaderTemplate, row, items);
                    rows.Add(new ListItem { Item = row, View = header, Text = header == null ? row.ToString() : null, Header = true });
                    rows.AddRange(group.Cast<object>().Select(Item));
                }
                else
                {
                    rows.Add(Item(row));
                }
            }
            if (rows.Count == 0 && items.EmptyView != null)
            {
                rows.Add(new ListItem { View = items.EmptyView as View, Text = items.EmptyView is View ? null : items.EmptyView.ToString(), Header = true });
            }
            return rows;

            ListItem Item(object item)
            {
                var row = new ListItem { Item = item, View = Realize(items.ItemTemplate, item, items), Text = items.ItemTemplate == null ? item?.ToString() : null };
                if (selectable != null && selectable.SelectionMode == Xamarin.Forms.SelectionMode.Single)
                {
                    row.Tap = () => selectable.SelectedItem = item;
                    row.Selected = Equals(selectable.SelectedItem, item);
                }
                else if (selectable != null && selectable.SelectionMode == Xamarin.Forms.SelectionMode.Multiple)
                {
                    row.Tap = () =>
                    {
                        if (!selectable.SelectedItems.Remove(item))
                        {
                            selectable.SelectedItems.Add(item);
                        }
                    };
                    row.Selected = selectable.SelectedItems.Contains(item);
                }
                return row;
            }
        }

        // SfListView (Syncfusion stand-in): the header, group headers and items as the list makes their views; a
        // touch is the list's TapItem.
        static IList<ListItem> SfListViewRows(View view)
        {
            if (!(view is SfListView list))
            {
                return null;
            }
            var views = list.ItemViews;
            var next = 0;
            var rows = new List<ListItem>();
            if (list.HeaderTemplate != null)
            {
                rows.Add(new ListItem { View = views[next++], Header = true });
            }
            foreach (var item in list.DisplayItems)
            {
                var group = item as GroupResult;
                var template = group != null ? list.GroupHeaderTemplate : list.ItemTemplate;
                rows.Add(new ListItem
                {
                    Item = item,
                    View = template != null ? views[next++] : null,
                    Text = template == null ? (group?.Key ?? item)?.ToString() : null,
                    Tap = () => list.TapItem(item),
                    Header = group != null,
                    Selected = Equals(item, list.SelectedItem),
                });
            }
            return rows;
        }

        // SfDataGrid (Syncfusion stand-in): the column headers, then each record's cells; a touch is the grid's TapRow.
        static IList<ListItem> SfDataGridRows(View view)
        {
            if (!(view is SfDataGrid grid))
            {
                return null;
            }
            var records = grid.Records;
            var rows = new List<ListItem> { new ListItem { Text = string.Join(" | ", grid.Columns.Select(c => c.HeaderText ?? c.MappingName)), Header = true } };
            rows.AddRange(records.Select(record => new ListItem
            {
                Item = record,
                Text = string.Join(" | ", grid.Columns.Select(c => c.GetCellText(record))),
                Tap = () => grid.TapRow(record),
                Selected = Equals(record, grid.SelectedItem),
            }));
            return rows;
        }

        // SfTabView (Syncfusion stand-in): each tab's title, with the selected tab's content; a touch selects the tab.
        static IList<ListItem> SfTabViewRows(View view)
        {
            if (!(view is SfTabView tabs))
            {
                return null;
            }
            return tabs.Items.Select((tab, i) => new ListItem
            {
                Item = tab,
                Text = tab.Title,
                View = i == tabs.SelectedIndex ? tab.Content : null,
                Tap = () => tabs.SelectedIndex = i,
                Selected = i == tabs.SelectedIndex,
            }).ToList();
        }

        // SfChart (Syncfusion stand-in): one line a point of each series, "label: x = y", x and y read from the
        // series' items through its binding paths; nothing to touch.
        static IList<ListItem> SfChartRows(View view)
        {
            if (!(view is Syncfusion.SfChart.XForms.SfChart chart))
            {
                return null;
            }
            return chart.Series.SelectMany(s => (s.ItemsSource as IEnumerable)?.Cast<object>().Select(item => new ListItem
            {
                Item = item,
                Text = s.Label + ": " + Convert.ToString(PropertyPath.GetValue(item, s.XBindingPath), CultureInfo.InvariantCulture) + " = " + Convert.ToString(PropertyPath.GetValue(item, s.YBindingPath), CultureInfo.InvariantCulture),
                Header = true,
            }) ?? Enumerable.Empty<ListItem>()).ToList();
        }

        // Any other control with an ItemsSource and an ItemTemplate: its items through the template; a touch sets
        // its SelectedItem, where it has one.
        static IList<ListItem> TemplatedRows(View view)
        {
            var type = view.GetType();
            var source = type.GetProperty("ItemsSource");
            var template = type.GetProperty("ItemTemplate");
            if (source == null || template == null)
            {
                return null;
            }
            var selected = type.GetProperty("SelectedItem");
            return ((IEnumerable)source.GetValue(view))?.Cast<object>().Select(item => new ListItem
            {
                Item = item,
                View = Realize(template.GetValue(view) as DataTemplate, item, view),
                Text = template.GetValue(view) == null ? item?.ToString() : null,
                Tap = selected?.CanWrite == true ? () => selected.SetValue(view, item) : (Action)null,
                Selected = selected != null && Equals(selected.GetValue(view), item),
            }).ToList() ?? new List<ListItem>();
        }

        // The view a template makes for an item, bound to the item, inside the list; made once per list and item.
        public static View Realize(DataTemplate template, object item, Element list)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, list);
            }
            if (template == null)
            {
                return null;
            }
            var made = Realized.GetOrCreateValue(list);
            if (!made.TryGetValue((template, item), out var view))
            {
                var content = template.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
                if (content is BindableObject bindable)
                {
                    bindable.BindingContext = item;
                }
                if (content is Element element)
                {
                    element.Parent = list;
                }
                made[(template, item)] = view;
            }
            return view;
        }

        string Name(Element element)
        {
            for (var i = scopes.Count - 1; i >= 0; i--)
            {
                if (NameOf.Invoke(scopes[i], new object[] { element }) is string name)
                {
                    return name;
                }
            }
            return null;
        }

        static string Texts(View view) => view == null ? null : string.Join(" ", Descendants(view).OfType<Label>().Select(l => l.Text));

        static IEnumerable<Element> Descendants(Element element) => new[] { element }.Concat(element.LogicalChildren.SelectMany(Descendants));

        // The item meant by an index or by (a part of) its text.
        static T Pick<T>(IList<T> items, string key, Func<T, string> text) where T : class
        {
            if (int.TryParse(key, out var index) && index >= 0 && index < items.Count)
            {
                return items[index];
            }
            return items.FirstOrDefault(i => string.Equals(text(i), key, StringComparison.OrdinalIgnoreCase))
                ?? items.FirstOrDefault(i => text(i)?.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return "glyph " + font.Glyph;
                case null:
                    return null;
                default:
                    return "(" + source.GetType().Name + ")";
            }
        }

        static string Quote(string s) => string.IsNullOrEmpty(s) ? "" : " \"" + s.Replace("\n", "\\n") + "\"";

        static string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => b != null).Select(b => " [" + b + "]"));

        void Line(int depth, string line) => text.Append(' ', depth * 2).Append(line.TrimStart()).Append('\n');
    }
}
