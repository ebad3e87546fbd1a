/*
 * Gives the page a parameterless constructor that only builds its compiled XAML layout.
 */
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductModelView : ContentPage
	{  
        public JalmeBex_ProductModelView ()
		{
			// Named XAML elements stay null until this call runs.
			InitializeComponent ();
		}
	}
}
