/*
 * Shows a maintenance work history list on a Xamarin.Forms page whose bindings use a view model
 * fetched from DependencyService. Both constructors hide the navigation bar, build the XAML and
 * bind the page to that view model. Each time the page appears, it awaits the history load and
 * then collapses the list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainWorkHistoryView : ContentPage
    {
        public ViewModels.JalmeBex_MaintainViewModel VmJalmeBex_MaintainViewModel { get; set; }

        public JalmeBex_MaintainWorkHistoryView()
        {
            // DependencyService.Get returns a shared instance by default, so this page sees the
            // same view model state as other callers.
            VmJalmeBex_MaintainViewModel = DependencyService.Get<ViewModels.JalmeBex_MaintainViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // BindingContext is set after InitializeComponent, so the page's bindings resolve
            // against this view model.
            this.BindingContext = VmJalmeBex_MaintainViewModel;
        }

        /// <summary>
        /// 유지보수 작업 이력 정보 View 생성자
        /// </summary>
        public JalmeBex_MaintainWorkHistoryView(string title)
        {
            VmJalmeBex_MaintainViewModel = DependencyService.Get<ViewModels.JalmeBex_MaintainViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_MaintainViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited so the list is filled before CollapseAll runs. OnAppearing fires on every
            // return to this page, so the history reloads and collapses each time.
            await VmJalmeBex_MaintainViewModel.LoadMaintainWorkHistory();

            // WorkHistory 접기
            MaintainWorkHistoryListView.CollapseAll();
        }

    }
}
