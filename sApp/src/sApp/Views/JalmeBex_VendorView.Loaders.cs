// The item template JalmeBex_VendorView names: the vendor card that VendorCardTemplate builds (.VendorCard.cs) for this page.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_VendorView : ContentPage
    {
        private sealed partial class VendorCardTemplate
        {
            internal JalmeBex_VendorView root;
        }

        private object LoadItemTemplate() => new VendorCardTemplate { root = this }.LoadDataTemplate();
    }
}
