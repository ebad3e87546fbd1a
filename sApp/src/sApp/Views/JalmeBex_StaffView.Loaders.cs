// The item-template loader JalmeBex_StaffView names: the staff card CreateStaffItemView builds (.StaffCard.cs).
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_StaffView : ContentPage
    {
        private sealed class StaffItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_StaffView root;

            internal object LoadDataTemplate() => root.CreateStaffItemView();
        }
    }
}
