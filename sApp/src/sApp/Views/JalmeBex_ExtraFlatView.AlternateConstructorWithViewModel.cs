/*
 * Page that loads its compiled XAML markup, then binds to a new view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraFlatView : ContentPage
    {
        public JalmeBex_ExtraFlatView()
        {
            InitializeComponent();
            // Each page instance creates its own view model object.
            BindingContext = new JalmeBex_ExtraViewModel();
        }
    }
}
