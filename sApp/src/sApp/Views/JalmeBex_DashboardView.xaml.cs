/*
 * Code-behind for a dashboard page that hides the navigation bar, gets its view model from
 * DependencyService and binds it, then styles the chartTopSale legend for each platform and device
 * idiom. It also handles the grid's row-height query and reformats y-axis labels with Vietnamese
 * number formatting.
 */
using System;
using System.Globalization;
using sApp.ViewModels;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    public partial class JalmeBex_DashboardView : ContentPage
    {
        public JalmeBex_DashboardViewModel VmJalmeBex_DashboardViewModel { get; set; }
        public JalmeBex_DashboardView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_DashboardViewModel = DependencyService.Get<JalmeBex_DashboardViewModel>();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = VmJalmeBex_DashboardViewModel;

            // Desktop non-tablets get a bottom-docked legend capped at 200 wide, with 200-unit
            // side margins on the chart.
            if (Device.RuntimePlatform == "UWP" || Device.RuntimePlatform == "WPF")
            {
                if (Device.Idiom != TargetIdiom.Tablet)
                {
                    chartTopSale.Legend.DockPosition = LegendPlacement.Bottom;
                    chartTopSale.Margin = new Thickness(200, 0, 200, 0);
                    chartTopSale.Legend.MaxWidth = 200;
                    if (Device.RuntimePlatform == "WPF")
                    {
                        chartTopSale.Legend.ItemMargin = new Thickness(6);
                    }
                }
            }
            else
            {
                chartTopSale.Legend.StrokeDashArray = new[] { 3d, 3d };
                // Margin by OS
                if (Device.RuntimePlatform == "macOS")
                    chartTopSale.Legend.ItemMargin = new Thickness(20, 5, 5, 5);
                else if (Device.RuntimePlatform == "iOS")
                    chartTopSale.Legend.ItemMargin = new Thickness(10, 5, 5, 5);
                else
                    chartTopSale.Legend.ItemMargin = new Thickness(5);
            }

            // Runs after the first block, so UWP and WPF tablets, skipped above, also get a
            // bottom-docked legend here.
            if (Device.RuntimePlatform == "macOS" || Device.RuntimePlatform == "UWP"
                || Device.RuntimePlatform == "WPF")
            {
                if (Device.RuntimePlatform == "macOS")
                {
                    chartTopSale.Legend.OverflowMode = ChartLegendOverflowMode.Wrap;
                }
                chartTopSale.Legend.DockPosition = LegendPlacement.Bottom;
            }
        }

        void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            // Row 0 keeps the grid's default height. Every other row is marked handled without any
            // change to its height.
            if (e.RowIndex != 0)
                e.Handled = true;
        }
        void YAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            double result = Convert.ToDouble(e.LabelContent);
            // 1234567.5 becomes "1.234.567,5", since vi-VN groups digits with "." and uses "," as
            // the decimal mark.
            e.LabelContent = result.ToString("#,###.##", new CultureInfo("vi-VN"));
        }
    }
}
