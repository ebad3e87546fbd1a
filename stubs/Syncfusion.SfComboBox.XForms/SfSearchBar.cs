// Stand-in for Syncfusion.XForms.SearchBar.SfSearchBar, a name the app uses that no Syncfusion assembly
// was found to have (put here, beside the combo box, the nearest input control): a search bar, with the
// search icon the app sets from a resource.
using Xamarin.Forms;

namespace Syncfusion.XForms.SearchBar
{
    public class SfSearchBar : Xamarin.Forms.SearchBar
    {
        public static readonly BindableProperty SearchIconProperty = BindableProperty.Create(nameof(SearchIcon), typeof(object), typeof(SfSearchBar), null);

        public object SearchIcon { get => GetValue(SearchIconProperty); set => SetValue(SearchIconProperty, value); }
    }
}
