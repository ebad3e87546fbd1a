/*
 * A Xamarin.Forms page that shows product error data in a chart and data grid layout, bound to a
 * view model fetched from DependencyService. Both constructors get the view model, hide the
 * navigation bar, build the XAML and then bind. It also handles grid row-height queries and
 * gestures on its content views.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.Models;
using XLabs.Forms.Controls;
using Xamarin.Forms.Xaml.Diagnostics;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;

namespace elviZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_StaErrorOnProductView : ContentPage
	{
		public JalmeBex_StaErrorOnProductViewModel VmJalmeBex_StaErrorOnProductViewModel { get; set; }
		public JalmeBex_StaErrorOnProductView()
		{
			VmJalmeBex_StaErrorOnProductViewModel = DependencyService.Get<JalmeBex_StaErrorOnProductViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			// Binding after InitializeComponent means the XAML elements already exist when their
			// bindings resolve against the view model.
			BindingContext = VmJalmeBex_StaErrorOnProductViewModel;
        }

		/// <summary>
		/// The command_ argument is not read, so this constructor gives the same page as the
		/// parameterless one.
		/// </summary>
		public JalmeBex_StaErrorOnProductView(string command_)
		{
			VmJalmeBex_StaErrorOnProductViewModel = DependencyService.Get<JalmeBex_StaErrorOnProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
			BindingContext = VmJalmeBex_StaErrorOnProductViewModel;
		}

		private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
		{
            // Every row except index 0 is marked handled, so the grid uses the height in the event
            // args for them, while row 0 keeps the grid's own sizing.
            if (e.RowIndex != 0)
                e.Handled = true;
        }

		private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
			// The cast throws InvalidCastException if the sender's BindingContext is not an
			// JalmeBex_T_ReturnOrderDetailEx, even though no gesture case uses it.
			var page = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
		switch (e.GestureType)
		{
			case XLabs.Forms.Controls.GestureType.LongPress:
				break;
			case XLabs.Forms.Controls.GestureType.SingleTap:
				break;
			case XLabs.Forms.Controls.GestureType.DoubleTap:
				break;
			}
		}
	}
}
