/*
 * Startup page that hides the navigation bar, loads its XAML, gets its view model from
 * DependencyService and binds to it. The two constructors differ only in the IsAutoLogin value set
 * before binding.
 */
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_All_StartupScreenView : ContentPage
    {
        public elviZo.ViewModels.sTime_All_StartupViewModel VmsTime_All_StartupViewModel { get; set; }
        public sTime_All_StartupScreenView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a shared global instance by default, so each new page
            // overwrites IsAutoLogin on that same object.
            VmsTime_All_StartupViewModel = DependencyService.Get<elviZo.ViewModels.sTime_All_StartupViewModel>();
            VmsTime_All_StartupViewModel.IsAutoLogin = false;
            BindingContext = VmsTime_All_StartupViewModel;
        }
        /// <summary>
        /// Passing false behaves like the parameterless constructor.
        /// </summary>
        public sTime_All_StartupScreenView(bool flag)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmsTime_All_StartupViewModel = DependencyService.Get<elviZo.ViewModels.sTime_All_StartupViewModel>();
            VmsTime_All_StartupViewModel.IsAutoLogin = flag;
            BindingContext = VmsTime_All_StartupViewModel;
        }

    }
}
