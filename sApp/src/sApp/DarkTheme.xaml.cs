/*
 * Resource dictionary for the dark theme, whose entries InitializeComponent loads from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp
{
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            InitializeComponent();
        }
    }
}
