// Stand-in helper (no Syncfusion counterpart): reads a property path such as "Name" or "Customer.Name"
// off a record, the way Syncfusion's controls read MappingName, PropertyName, XBindingPath and
// DisplayMemberPath. Linked into each stand-in that needs it.
using System;
using System.Reflection;

namespace Syncfusion.StandIn
{
    internal static class PropertyPath
    {
        public static object GetValue(object record, string path)
        {
            if (record == null || string.IsNullOrEmpty(path))
                return record;
            object value = record;
            foreach (string name in path.Split('.'))
            {
                if (value == null)
                    return null;
                PropertyInfo property = value.GetType().GetRuntimeProperty(name);
                // A path the record lacks reads as empty, as in the controls it stands in for.
                value = property?.GetValue(value);
            }
            return value;
        }

        public static string GetText(object record, string path)
        {
            return Convert.ToString(GetValue(record, path));
        }
    }
}
