/*
 * Gives the page a parameterless constructor that only builds its XAML-defined layout, which the
 * XamlCompilation attribute has compiled ahead of time.
 */
using Plugin.Media;
using ZXing.Net.Mobile.Forms;
using FFImageLoading.Forms;
using Plugin.Media.Abstractions;
using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfBadgeView.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfProgressBar.XForms;
using Syncfusion.SfTabView.XForms;
using Newtonsoft.Json;


namespace sApp.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ExtraFlatView : ContentPage {
		public JalmeBex_ExtraFlatView() {
			// Creates the controls declared in the XAML; fields for named elements stay null until
			// this call returns, so any code that uses them must come after it.
			InitializeComponent();
		}
	}
}
