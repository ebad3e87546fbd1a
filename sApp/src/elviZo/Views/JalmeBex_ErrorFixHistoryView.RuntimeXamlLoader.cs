/*
 * Builds the page from its XAML at runtime, then fills three of its fields with the named
 * elements.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
	public partial class JalmeBex_ErrorFixHistoryView : ContentPage
	{
		void __InitComponentRuntime ()
		{
                  Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_ErrorFixHistoryView));
                  // These lookups must run after loading, because the named elements only exist
                  // once the XAML has been parsed.
                  errorFixVM = this.FindByName<elviZo.ViewModels.JalmeBex_ErrorFixViewModel> ("errorFixVM");
                  stkGroupHeight = this.FindByName<Xamarin.Forms.Grid> ("stkGroupHeight");
                  ErrorHistoryListView = this.FindByName<Syncfusion.ListView.XForms.SfListView> ("ErrorHistoryListView");
        }
	}
}
