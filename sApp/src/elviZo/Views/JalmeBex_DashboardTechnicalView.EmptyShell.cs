using elviZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
	public partial class JalmeBex_DashboardTechnicalView : ContentPage
	{
	}
}
