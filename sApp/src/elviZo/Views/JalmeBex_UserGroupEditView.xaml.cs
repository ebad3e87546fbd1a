/*
 * Builds a compiled-XAML page with its navigation bar hidden, binding it to a view model fetched
 * from the Xamarin.Forms DependencyService during construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.ViewModels;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UserGroupEditView : ContentPage
    {
        public JalmeBex_UserGroupViewModel VmJalmeBex_UserGroupViewModel { get; set; }

       
        public JalmeBex_UserGroupEditView()
        {
            VmJalmeBex_UserGroupViewModel = DependencyService.Get<JalmeBex_UserGroupViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);


            InitializeComponent();

            // The binding context is assigned after InitializeComponent, so the bindings declared
            // in XAML resolve against this view model.
            this.BindingContext = VmJalmeBex_UserGroupViewModel; 
        }

       

    }
}
