/*
 * Gives this compiled-XAML page a parameterless constructor that only builds its XAML-defined
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using sApp.Favorite;
using sApp.ViewModels;
using Corcav.Behaviors;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sShop_PurchaseOrderEditView : ContentPage
	{
		public sShop_PurchaseOrderEditView ()
		{
			// This creates the page's named XAML elements, so it must run before any of them are
			// used.
			InitializeComponent ();
		}
	}
}
