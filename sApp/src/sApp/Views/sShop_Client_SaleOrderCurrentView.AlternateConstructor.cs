/*
 * Declares a content page whose XAML is compiled at build time; its constructor only builds the
 * page from that markup.
 */
using sApp.Favorite;


using Corcav.Behaviors;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderCurrentView : ContentPage
    {
        public sShop_Client_SaleOrderCurrentView ()
        {
            // Controls named in the XAML stay null until this call.
            InitializeComponent ();
        }
    }
}
