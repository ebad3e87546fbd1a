/*
 * Xamarin.Forms page that hides its navigation bar, builds its compiled XAML, and binds that
 * layout to a view model fetched from DependencyService; both constructors run the same steps.
 */
using System;
using Xamarin.Forms;
using sApp.ViewModels;

using Xamarin.Forms.Xaml;
using sApp.CustomRenderer;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorCollectEditView : ContentPage
    {

        #region --- Declaration ---
        /// <summary>
        /// Exposes the same object the page's XAML bindings read from, so code holding the page can
        /// reach its data.
        /// </summary>
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }
        #endregion

        #region --- Constructor ---
        public JalmeBex_ErrorCollectEditView()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // DependencyService.Get returns a shared global instance by default, so other
                // pages resolving this view model see the same state.
                this.VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
                // Set after InitializeComponent so the bindings built from the XAML resolve
                // against this view model.
                this.BindingContext = this.VmJalmeBex_ErrorCollectViewModel;
            }
            catch (Exception) { }
        }

        public JalmeBex_ErrorCollectEditView(string abc)
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                this.VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
                this.BindingContext = this.VmJalmeBex_ErrorCollectViewModel;
            }
            catch (Exception) { }
        }
        #endregion

    }
}
