/*
 * Constructs the page by building its compiled XAML layout, then calling LoadStrings.
 */
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_TagCheckView : ContentPage
    {
        public JalmeBex_Client_TagCheckView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates the page's XAML-declared elements.
            LoadStrings();
		}
	}
}
