using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using ZXing;
using Syncfusion.XForms.ComboBox;

using sApp.Models;
using sApp.ViewModels;
using XLabs.Forms.Helpers;
using XLabs.Forms.Mvvm;

#if MVVMCORSS
using Corcav.Behaviors;
#endif

using XLabs.Ioc;
using XLabs.Forms.Controls;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ProgressBar;

using Syncfusion.SfBadgeView.XForms;
using Xamarin.Essentials;
using Syncfusion.XForms.TabView;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_CustomerEditView : ContentPage
    {
        public sApp.ViewModels.sShop_Shop_CustomerViewModel VmssShop_CustomerViewModel { get; set; }
        public sShop_CustomerEditView()
        {
            VmssShop_CustomerViewModel = DependencyService.Get<sApp.ViewModels.sShop_Shop_CustomerViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.BindingContext = VmssShop_CustomerViewModel;
        }

    }
}
