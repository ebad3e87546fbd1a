/*
 * Gives this ContentPage a parameterless constructor that builds its XAML-declared controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_SaleReportView : ContentPage
	{
		public JalmeBex_SaleReportView()
		{
			// Controls declared in the XAML exist only after this call returns.
			InitializeComponent();
		}
	}
}
