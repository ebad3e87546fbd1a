/*
 * Builds a Xamarin.Forms page with no navigation bar, loads its compiled XAML, then binds it to a
 * view model fetched from DependencyService. Both constructors run the same steps and swallow any
 * setup exception.
 */
using sApp.CustomRenderer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorCollectView : ContentPage
    {
        public elviZo.ViewModels.JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }

        public JalmeBex_ErrorCollectView()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // DependencyService.Get returns a globally shared instance by default, so every
                // page built here binds to one view-model object.
                VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ErrorCollectViewModel>();
                BindingContext = VmJalmeBex_ErrorCollectViewModel;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs the same setup as the parameterless constructor.
        /// </summary>
        public JalmeBex_ErrorCollectView(string abc)
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ErrorCollectViewModel>();
                BindingContext = VmJalmeBex_ErrorCollectViewModel;
            }
            catch (Exception) { }
        }
    }
}
