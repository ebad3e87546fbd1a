using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductOwnerEditView : ContentPage
    {
        public JalmeBex_ProductOwnerEditView()
        {
            // The view model comes from DependencyService, so it must be registered beforehand;
            // the page shares whatever instance the service returns rather than creating its own.
            VmJalmeBex_ProductOwnerViewModel = DependencyService.Get<JalmeBex_ProductOwnerViewModel>();

            // Use base Content Page as android native title already created when we navigate to new page
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings, such as Item.Code and
            // SaveCommand, resolve against this view model.
            BindingContext = VmJalmeBex_ProductOwnerViewModel;
        }

        public JalmeBex_ProductOwnerViewModel VmJalmeBex_ProductOwnerViewModel { get; set; }
    }
}
