/*
 * Builds a XAML page with no navigation bar whose bindings resolve against the
 * JalmeBex_ProvinceViewModel instance fetched from DependencyService.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProvinceEditView : ContentPage
    {
        public ViewModels.JalmeBex_ProvinceViewModel VmJalmeBex_ProvinceViewModel { get; set; }
        public JalmeBex_ProvinceEditView()
        {
            VmJalmeBex_ProvinceViewModel = DependencyService.Get<JalmeBex_ProvinceViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so the loaded XAML elements inherit this view model
            // as their binding context.
            this.BindingContext = VmJalmeBex_ProvinceViewModel;
        }
    }
}
