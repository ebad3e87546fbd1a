/*
 * Gives this compiled-XAML page a parameterless constructor, so it can be created without
 * arguments.
 */
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductChooseView : ContentPage
    {
        public JalmeBex_ProductChooseView()
        {
            // Builds the controls declared in the page's XAML; they are unset until this runs.
            InitializeComponent();
        }
    }
}
