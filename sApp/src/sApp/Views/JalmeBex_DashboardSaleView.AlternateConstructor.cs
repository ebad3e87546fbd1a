/*
 * Builds the sales dashboard page with no navigation bar, pulls its view model from
 * DependencyService and makes it the BindingContext. It then tunes the stock chart's legend by
 * platform and device idiom.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DashboardSaleView : ContentPage
    {
        public ViewModels.JalmeBex_DashboardViewModel VmJalmeBex_DashboardViewModel { get; set; }

        public JalmeBex_DashboardSaleView()
        {
            // BEGIN: ======== Khởi tạo trang ========
                NavigationPage.SetHasNavigationBar(this, false);
                // InitializeComponent must run before anything touches chartStockOnKind, because
                // the compiled XAML creates that field; any chart setup placed above it would meet
                // a null reference.
                InitializeComponent();
                VmJalmeBex_DashboardViewModel = DependencyService.Get<ViewModels.JalmeBex_DashboardViewModel>();
                BindingContext = VmJalmeBex_DashboardViewModel;
                // On UWP or WPF non-phone devices, the chart gets 200-unit side margins and a
                // legend capped at 200 wide.
                if (Device.RuntimePlatform == "UWP" || Device.RuntimePlatform == "WPF")
                { //Nếu Run trên UWD/WPF
                    if (Device.Idiom != TargetIdiom.Phone)
                    { //Nếu khác Phone
                        chartStockOnKind.Legend.DockPosition = Syncfusion.SfChart.XForms.LegendPlacement.Bottom;
                        this.chartStockOnKind.Margin = new Thickness(200, 0, 200, 0);
                        this.chartStockOnKind.Legend.MaxWidth = 200;

                        if (Device.RuntimePlatform == "WPF")
                        {
                            this.chartStockOnKind.Legend.ItemMargin = new Thickness(6);
                        }
                    }
                }
                else
                {
                    // All platforms other than UWP and WPF get a dashed legend border, with a left
                    // item margin of 20 on macOS, 10 on iOS and 5 elsewhere.
                    this.chartStockOnKind.Legend.StrokeDashArray = new double[] { 3, 3 };

                    if (Device.RuntimePlatform == "macOS")
                        this.chartStockOnKind.Legend.ItemMargin = new Thickness(20, 5, 5, 5);
                    else if (Device.RuntimePlatform == "iOS")
                        this.chartStockOnKind.Legend.ItemMargin = new Thickness(10, 5, 5, 5);
                    else
                        this.chartStockOnKind.Legend.ItemMargin = new Thickness(5);
                }
                // This check ignores idiom, so UWP or WPF phones also dock the legend at the
                // bottom; macOS additionally wraps overflowing legend items.
                if (Device.RuntimePlatform == "macOS" || Device.RuntimePlatform == "UWP" || Device.RuntimePlatform == "WPF")
                {
                    if (Device.RuntimePlatform == "macOS")
                        this.chartStockOnKind.Legend.OverflowMode = Syncfusion.SfChart.XForms.ChartLegendOverflowMode.Wrap;

                    this.chartStockOnKind.Legend.DockPosition = Syncfusion.SfChart.XForms.LegendPlacement.Bottom;
                }
            // END: ======== Khởi tạo trang ========
        }
    }
}
