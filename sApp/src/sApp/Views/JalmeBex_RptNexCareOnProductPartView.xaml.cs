/*
 * Shows a Xamarin.Forms page with its navigation bar hidden, bound to a view model taken from
 * DependencyService, whose data grid sizes each body row from its content. Both constructors run
 * the same setup in the same order.
 */
using Syncfusion.SfDataGrid.XForms;
using sApp.Models;
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_RptNexCareOnProductPartView : ContentPage
	{
		public JalmeBex_RptNextCareOnProductPartViewModel VmJalmeBex_RptNextCareOnProductPartViewModel { get; set; }

		public JalmeBex_RptNexCareOnProductPartView()
		{
			VmJalmeBex_RptNextCareOnProductPartViewModel = DependencyService.Get<JalmeBex_RptNextCareOnProductPartViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			// Subscribing only after InitializeComponent matters because dataGrid is created by it
			// and would be null earlier.
			dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
			BindingContext = VmJalmeBex_RptNextCareOnProductPartViewModel;
		}

		public JalmeBex_RptNexCareOnProductPartView(string command_)
		{
			VmJalmeBex_RptNextCareOnProductPartViewModel = DependencyService.Get<JalmeBex_RptNextCareOnProductPartViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
			BindingContext = VmJalmeBex_RptNextCareOnProductPartViewModel;			
		}

		private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
		{
			// Row 0 is skipped so the header keeps the grid's default height; every other row gets
			// the height GetRowHeight measures, and Handled tells the grid to use it.
			if (e.RowIndex != 0)
			{
				e.Height = dataGrid.GetRowHeight(e.RowIndex);
				e.Handled = true;
			}
		}

		private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
		{
			// The cast throws if the sender's binding context is not a
			// JalmeBex_T_ReturnOrderDetailEx.
			var item = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;

			switch (e.GestureType)
			{
				case GestureType.Tap: // Single tap
					break;
				case GestureType.DoubleTap: // Double tap
					break;
				case GestureType.LongPress: // Long press
					break;
			}			
		}
	}
}
