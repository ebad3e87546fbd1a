/*
 * Builds the tag check page: it loads the XAML, creates a JalmeBex_Client_TagCheckViewModel with
 * new rather than asking DependencyService for the registered one, and binds the page to it. It
 * then resolves seven data stores from DependencyService, building a concrete store for any that
 * has no registration, which is the same fallback the view model's store properties use. These
 * stores are held only in constructor locals.
 */
using sApp.ViewModels;
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp;
using sApp.Models;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZXing.Mobile;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using sApp.Azures;
using sApp.DependencyServices;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace sApp.Views
{
    public partial class JalmeBex_Client_TagCheckView : ContentPage
    {
        JalmeBex_Client_TagCheckViewModel vm;
        public JalmeBex_Client_TagCheckView()
        {
            InitializeComponent();

            // vm and BindingContext hold the same instance. Because tagListDict is static, tag
            // filtering done by this instance is shared with every other instance of the view
            // model.
            BindingContext = vm = new JalmeBex_Client_TagCheckViewModel();

            JalmeBex_IDataStore<JalmeBex_T_Tag> dtst = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
            JalmeBex_IDataStore<JalmeBex_T_ProductKind> dstpk = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
            JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> dstpol = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
            JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> dstpotag = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();
            JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind> dstpmk = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind>>() ?? new JalmeBex_ProductMaterialOnKindDataStore();
            JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> dstmotag = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();
            JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> dstrecoskd = DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();
        }




    }
}
