/*
 * A XAML-compiled page that hides its navigation bar, builds its layout, then binds to a view
 * model taken from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using elviZo.ViewModels;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EVDictView : ContentPage
    {
        public EVDictViewModel VmEVDictViewModel { get; set; }

        public EVDictView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // With the default global fetch target, every page built this way shares one view
            // model instance.
            VmEVDictViewModel = DependencyService.Get<EVDictViewModel>();
            BindingContext = VmEVDictViewModel;
        }
    }
}
