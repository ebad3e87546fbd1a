/*
 * A Xamarin.Forms page that shows error-fix work history with no navigation bar; each constructor
 * takes its view model from DependencyService and binds the page to it, and each time the page
 * appears it reloads the history through the view model and then collapses the list.
 */
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixWorkHistoryView : ContentPage
    {
        
        public ViewModels.JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_ErrorFixWorkHistoryView()
        {
            this.VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        
        public JalmeBex_ErrorFixWorkHistoryView(string title)
        {
            this.VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        public JalmeBex_ErrorFixWorkHistoryView(JalmeBex_T_ErrorFix _errorfix)
        {
            this.VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The passed error fix becomes the view model's selected history item before binding,
            // so the page opens with it already set.
            VmJalmeBex_ErrorFixViewModel.SelectedHistoryItem = _errorfix;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // History reloads on every appearance, not only once at construction.
            await this.VmJalmeBex_ErrorFixViewModel.LoadErrorFixWorkHistory();

            // After a 100 ms pause, the list view's expanded entries are collapsed.
            await Task.Delay(100);
            this.ErrorHistoryListView.CollapseAll();            
        }
    }
}
