using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SamplePrintEditView : ContentPage
    {
        /// <summary>
        /// 일반 및 날인증명서 발급 ViewModel
        /// </summary>
        public JalmeBex_SamplePrintViewModel VmJalmeBex_SamplePrintViewModel { get; set; }

        /// <summary>
        /// 일반 및 날인증명서 발급 Constructor
        /// </summary>
        public JalmeBex_SamplePrintEditView()
        {
            // Any exception in setup, including one from InitializeComponent, is swallowed, so the
            // page can appear with a partly built layout or no binding context.
            try
            {
                VmJalmeBex_SamplePrintViewModel = DependencyService.Get<JalmeBex_SamplePrintViewModel>();
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // Binding is set after InitializeComponent so the XAML bindings resolve against
                // the shared view model; a null from DependencyService leaves them unbound.
                BindingContext = VmJalmeBex_SamplePrintViewModel;
            }
            catch (Exception)
            {
            }
        }
    }
}
