/*
 * A tabbed page that takes four view models from DependencyService, hides the navigation bar and
 * ignores the hardware back button. While it is visible, it listens for "SetActiveTab" messages
 * and switches tabs by index. Whenever the selected tab changes, it matches the tab's title to
 * start that tab's data load and records the title in JalmeBexAppUserInfo.ScanPage. The
 * subscription is added in OnAppearing and removed in OnDisappearing, so messages sent while the
 * page is hidden are not handled.
 */
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JalmeBex_MainOrderView : Xamarin.Forms.TabbedPage
    {
        public JalmeBex_DashboardViewModel VmJalmeBex_DashboardViewModel { get; set; }
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }
        public JalmeBex_MainOrderView()
        {
            // The view models are resolved before InitializeComponent, so the properties are
            // already set when the XAML builds the tabs.
            VmJalmeBex_DashboardViewModel = DependencyService.Get<JalmeBex_DashboardViewModel>();
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();  
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                // The message's index goes straight into Children, so an index of 2 selects the
                // third tab.
                CurrentPage = Children[index];
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // Matching uses the exact Title text. A tab whose title matches no case starts no load
            // and leaves ScanPage unchanged.
            switch (CurrentPage.Title)
            {
                case "Trang chủ":
                    {
                        VmJalmeBex_DashboardViewModel.LoadDasboardDataCommand.Execute(null);
                        break;
                    }
                case "Bàn ăn":
                    {
                        JalmeBexAppUserInfo.ScanPage = "Bàn ăn";
                        // The table data loads only while IsLoadServiceTable is false; otherwise
                        // the data already loaded is kept.
                        if (!JalmeBexAppUserInfo.IsLoadServiceTable)
                            VmJalmeBex_TableViewModel.LoadDataCommand.Execute(null);
                        break;
                    }
                case "Đặt món":
                    {
                        JalmeBexAppUserInfo.ScanPage = "Đặt món";
                        // Unlike the table tab, product setup reloads every time this tab is
                        // selected.
                        VmJalmeBex_ProductSetupViewModel.LoadDataForSetupCommand.Execute(null);
                        break;
                    }
                case "Thông báo":
                    {
                        JalmeBexAppUserInfo.ScanPage = "Thông báo";
                        break;
                    }
            }
        }
    }
}
