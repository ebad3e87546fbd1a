/*
 * Builds a page with its navigation bar hidden, whose bindings come from a view model obtained
 * through DependencyService. The three constructors differ only in whether they first hand that
 * view model a product or a maintenance phase.
 */
using Rg.Plugins.Popup.Services;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainStepView : ContentPage
    {
        public JalmeBex_MaintainStepViewModel VmJalmeBex_MaintainStepViewModel { get; set; }

        public JalmeBex_MaintainStepView()
        {
            VmJalmeBex_MaintainStepViewModel = DependencyService.Get<JalmeBex_MaintainStepViewModel>();
            NavigationPage.SetHasNavigationBar (this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_MaintainStepViewModel;
        }

        /// <summary>
        /// Product is assigned before BindingContext, so the first binding pass already sees it.
        /// </summary>
        public JalmeBex_MaintainStepView(JalmeBex_T_Product _product)
        {
            VmJalmeBex_MaintainStepViewModel = DependencyService.Get<JalmeBex_MaintainStepViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_MaintainStepViewModel.Product = _product;
            BindingContext = VmJalmeBex_MaintainStepViewModel;
        }

        /// <summary>
        /// This follows the same sequence as the product overload, but sets MaintainPhase instead
        /// and leaves Product as the view model already holds it.
        /// </summary>
        public JalmeBex_MaintainStepView(JalmeBex_T_MaintainPhase _maintainphase)
        {
            VmJalmeBex_MaintainStepViewModel = DependencyService.Get<JalmeBex_MaintainStepViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_MaintainStepViewModel.MaintainPhase = _maintainphase;
            BindingContext = VmJalmeBex_MaintainStepViewModel;
        }
    }
}
