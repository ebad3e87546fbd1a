/*
 * Xamarin.Forms page that hides its navigation bar, loads its compiled XAML, then takes a view
 * model from DependencyService as its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_MessageView : ContentPage
    {
        /// <summary>
        /// Setting this later does not change BindingContext, which is assigned only in the
        /// constructor.
        /// </summary>
        public JalmeBex_Client_MessageViewModel VmJalmeBex_Client_MessageViewModel { get; set; }

        /// <summary>
        /// The XAML binds to the view model that DependencyService shares.
        /// </summary>
        public JalmeBex_Client_MessageView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_Client_MessageViewModel = DependencyService.Get<JalmeBex_Client_MessageViewModel>();
            BindingContext = VmJalmeBex_Client_MessageViewModel;
        }
    }
}
