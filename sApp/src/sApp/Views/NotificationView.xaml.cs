/*
 * Code-behind for a Xamarin.Forms page whose constructor hides the navigation bar and loads the
 * build-time compiled XAML layout.
 */
using sApp.Model;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationView : ContentPage
	{
		public NotificationView()
		{
			// Takes effect only when this page is hosted inside a NavigationPage.
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
		}
	}
}
