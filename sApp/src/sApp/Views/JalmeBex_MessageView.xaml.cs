/*
 * A Xamarin.Forms page that hides its navigation bar, builds its compiled XAML, then fetches its
 * view model through DependencyService and binds to it.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MessageView : ContentPage
    {
        public JalmeBex_MessageViewModel VmJalmeBex_MessageViewModel { get; set; }
        public JalmeBex_MessageView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_MessageViewModel = DependencyService.Get<JalmeBex_MessageViewModel>();
            // XAML bindings resolve against this view model only once it becomes the
            // BindingContext.
            BindingContext = VmJalmeBex_MessageViewModel;
        }
    }
}
