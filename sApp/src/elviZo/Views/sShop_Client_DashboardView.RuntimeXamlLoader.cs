/*
 * Builds the dashboard page from its XAML at runtime, then looks up three named CollectionView
 * elements in that tree and stores them in members of the page.
 */
using System.Xml; using System.Runtime.CompilerServices; using System; using System.Threading.Tasks; using System.ComponentModel; using Xamarin.Forms.Internals; using Xamarin.Forms.Xaml; using Xamarin.Forms; using elviZo; using elviZo.Helpers; using elviZo.Pages.Account; using Models; using Models.sShop; using System.Threading; using System.Net; using System.Linq; using System.Collections; using System.Collections.Generic; using System.Net.Http; using elviZo.Resx; using System.Collections.ObjectModel; using Xamarin.Forms.PlatformConfiguration; using Syncfusion.SfChart.XForms; using static Models.Constants; using Syncfusion.SfDataGrid.XForms; using Syncfusion.SfGridConverter.XForms; using Syncfusion.SfGridConverter.XForms.Native; using static elviZo.ViewExtentions; namespace elviZo.Views {
    public partial class sShop_Client_DashboardView : ContentPage {
        private void __InitComponentRuntime() {
            // Must come first, because the named elements only join the page's name scope once the
            // XAML is loaded, so earlier lookups would find nothing.
            this.LoadFromXaml(typeof(sShop_Client_DashboardView));
            // FindByName yields null when no element has the given name, so the member is left
            // null instead of failing here.
            ItemsListView = NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView");
            ItemsListView2 = NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView2");
            ItemsListView68 = NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView68");
        }
    }
}
