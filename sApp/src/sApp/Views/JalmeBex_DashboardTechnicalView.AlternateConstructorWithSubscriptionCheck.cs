/*
 * Builds the technical dashboard page from its compiled XAML, then runs a subscription check for
 * the "jalmeBex_Technical" key on every construction.
 */
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using Syncfusion.SfChart.XForms;
using System.Linq.Expressions;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_DashboardTechnicalView : ContentPage
	{
        public JalmeBex_DashboardTechnicalView ()
		{
			InitializeComponent ();
            // Runs after InitializeComponent, so the page's XAML elements already exist when the
            // check executes.
            JalmeBexHealper.CheckIfSubscribed("jalmeBex_Technical");
        }
	}
}
