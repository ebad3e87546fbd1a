/*
 * Hosts the tabbed main screen. It resolves four view models from DependencyService, hides the
 * navigation bar and swallows the back button. While visible, it follows "SetActiveTab" messages
 * from JalmeBex_TransTabbedPageViewModel to switch tabs by index. On each tab change it picks work
 * by the tab's title, running a load command and recording ScanPage in JalmeBexAppUserInfo.
 */
using System;

using sApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JalmeBex_MainView : TabbedPage
        {
        public JalmeBex_DashboardViewModel VmJalmeBex_DashboardViewModel { get; set; }
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }
        public JalmeBex_MainView()
        {
            
            // View models are resolved before InitializeComponent, so they are already set when
            // the XAML is built.
            VmJalmeBex_DashboardViewModel = DependencyService.Get<JalmeBex_DashboardViewModel>();
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the hardware back button never leaves
            // this page.
            return true;
        }
        protected override void OnAppearing()
        {
            // Subscribe to SetActiveTab event
            MessagingCenter.Subscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                // The index goes straight into Children, so a value outside the tab range throws.
                CurrentPage = Children[index];
            });
        }

        protected override void OnDisappearing()
        {
            // Pairs with the subscription in OnAppearing, so messages switch tabs only while this
            // page is shown.
            MessagingCenter.Unsubscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // Matching uses the exact Title text, so a tab whose title differs from these cases
            // runs nothing.
            switch (CurrentPage.Title)
            {
                case "Trang chủ":
                    VmJalmeBex_DashboardViewModel.LoadDasboardDataCommand.Execute(null);
                    break;
                case "Bàn ăn":
                    JalmeBexAppUserInfo.ScanPage = "Bàn ăn";
                    // The table load runs only while IsLoadServiceTable is false.
                    if (!JalmeBexAppUserInfo.IsLoadServiceTable)
                        VmJalmeBex_TableViewModel.LoadDataCommand.Execute(null);
                    break;
                case "Đặt món":
                    JalmeBexAppUserInfo.ScanPage = "Đặt món";
                    VmJalmeBex_ProductSetupViewModel.LoadDataForSetupCommand.Execute(null);
                    break;
                case "Thông báo":
                    // This tab only records ScanPage and loads nothing.
                    JalmeBexAppUserInfo.ScanPage = "Thông báo";
                    break;
            }
        }
    }
}
