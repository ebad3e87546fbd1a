// Stand-in for Syncfusion.DataSource (assembly Syncfusion.DataSource.Portable): the data layer behind
// SfListView. It groups the records it is given by its GroupDescriptors, one GroupResult per distinct
// value in the order the values first appear, and lists the group headers and records to show.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.StandIn;
using Xamarin.Forms;

namespace Syncfusion.DataSource
{
    public class DataSource
    {
        private readonly HashSet<string> collapsed = new HashSet<string>();

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        /// <summary>The records to group (the list sets it from its ItemsSource).</summary>
        public IEnumerable Source { get; set; }

        /// <summary>Top-level groups of Source; empty when there is no GroupDescriptor.</summary>
        public IReadOnlyList<GroupResult> Groups => MakeGroups(Records(), 0, "");

        /// <summary>Group headers (GroupResult) and records in display order; records of a collapsed group are left out.</summary>
        public IReadOnlyList<object> DisplayItems
        {
            get
            {
                var items = new List<object>();
                if (GroupDescriptors.Count == 0)
                    items.AddRange(Records());
                else
                    Flatten(Groups, items);
                return items;
            }
        }

        public void SetExpanded(GroupResult group, bool expanded)
        {
            group.IsExpanded = expanded;
            if (expanded)
                collapsed.Remove(group.Path);
            else
                collapsed.Add(group.Path);
        }

        private List<object> Records()
        {
            return Source?.Cast<object>().ToList() ?? new List<object>();
        }

        private IReadOnlyList<GroupResult> MakeGroups(List<object> records, int level, string parentPath)
        {
            if (level >= GroupDescriptors.Count)
                return new List<GroupResult>();
            string propertyName = GroupDescriptors[level].PropertyName;
            return records.GroupBy(r => PropertyPath.GetValue(r, propertyName))
                .Select(g =>
                {
                    string path = parentPath + "/" + g.Key;
                    List<object> members = g.ToList();
                    return new GroupResult(g.Key, members, level, path, !collapsed.Contains(path),
                        MakeGroups(members, level + 1, path));
                })
                .ToList();
        }

        private static void Flatten(IEnumerable<GroupResult> groups, List<object> items)
        {
            foreach (GroupResult group in groups)
            {
                items.Add(group);
                if (!group.IsExpanded)
                    continue;
                if (group.Groups.Count > 0)
                    Flatten(group.Groups, items);
                else
                    items.AddRange(group.Items);
            }
        }
    }

    public class GroupDescriptor : BindableObject
    {
        public static readonly BindableProperty PropertyNameProperty = BindableProperty.Create(nameof(PropertyName), typeof(string), typeof(GroupDescriptor), null);

        public string PropertyName { get => (string)GetValue(PropertyNameProperty); set => SetValue(PropertyNameProperty, value); }
    }

    /// <summary>One group: its key, its records and their count (what group header templates bind to).</summary>
    public class GroupResult
    {
        internal GroupResult(object key, IList<object> items, int level, string path, bool isExpanded, IReadOnlyList<GroupResult> groups)
        {
            Key = key;
            Items = items;
            Level = level;
            Path = path;
            IsExpanded = isExpanded;
            Groups = groups;
        }

        public object Key { get; }
        public IList<object> Items { get; }
        public int Count => Items.Count;
        public int Level { get; }
        public bool IsExpanded { get; internal set; }
        public IReadOnlyList<GroupResult> Groups { get; }
        internal string Path { get; }
    }
}
