/*
 * Code-behind for a compiled-XAML Xamarin.Forms page whose constructor turns the navigation bar
 * on, then loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_BradariaAdsView : ContentPage
	{
		public sShop_BradariaAdsView ()
		{
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);

            InitializeComponent ();
		}
	}
}
