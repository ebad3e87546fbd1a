using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_MessageView : ContentPage
    {
        public JalmeBex_Client_MessageViewModel VmJalmeBex_Client_MessageViewModel { get; set; }

        /// <summary>
        /// No BindingContext is set here, so the XAML bindings resolve only once a caller assigns
        /// one.
        /// </summary>
        public JalmeBex_Client_MessageView()
        {
            // Set before InitializeComponent so the page is marked to show no navigation bar when
            // it is pushed.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
