/*
 * Shows a return order's detail rows in a Syncfusion data grid bound to a view model taken from
 * DependencyService. Both constructors do the same setup, sizing non-header rows to their content.
 * Tapping a row toggles whether it is chosen, updates its checkbox icon and colour, and stores it
 * as the view model's selected detail item.
 */
using System.Linq;
using sApp.ViewModels;
using sApp.Models;
using sApp.Favorite;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.ListView.XForms;
using XLabs.Forms;
using XLabs.Forms.Commands;
using System.Linq.Expressions;
using Xamarin.Forms.Internals;
using ZXing;
using Xamarin.Forms;
using XLabs;
using XLabs.Ioc;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using System.Runtime;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ReturnReportView : ContentPage
	{
		public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
		public JalmeBex_ReturnReportView()
		{
			VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			BindingContext = VmJalmeBex_ReturnOrderViewModel;
			// Subscribed after InitializeComponent, because that call creates the dataGrid field.
			dataGrid.QueryRowHeight += new QueryRowHeightEventHandler(DataGrid_QueryRowHeight);
		}
		public JalmeBex_ReturnReportView(string command_)
		{
			VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			BindingContext = VmJalmeBex_ReturnOrderViewModel;
			dataGrid.QueryRowHeight += new QueryRowHeightEventHandler(DataGrid_QueryRowHeight);
		}

		private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
		{
			// Row 0 is the header row and keeps the grid's default height.
			if (e.RowIndex != 0)
			{
				e.Height = SfDataGridHelpers.GetRowHeight(dataGrid, e.RowIndex, null);
				// Handled must be true or the grid ignores the computed height.
				e.Handled = true;
			}
		}

		private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
 			// Throws InvalidCastException if the tapped view's BindingContext is not a detail
 			// item.
 			var item = (JalmeBex_T_ReturnOrderDetailEx)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

			switch (e.GestureType)
			{
				case XLabs.Forms.Controls.GestureType.SingleTap:
					// The FirstOrDefault predicate both toggles and returns true, so only the
					// first item with a matching Id changes; with no match, SelectedDetailItem
					// becomes null.
					VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems
						.Where(x => x.Id == item.Id)
						.FirstOrDefault(c => {
							c.IsDisplayExtra = !c.IsDisplayExtra;
							if (c.IsDisplayExtra == true)
							{
								// A chosen row with quantity 0 gets 1; unchoosing leaves the
								// quantity as it is.
								if (c.Quantity == 0) {c.Quantity = 1;}
								c.ChosenCaption = IconFont.CheckboxMarkedOutline;
								c.ChosenColor = "Wheat";
							}
							else
							{
								c.ChosenCaption = IconFont.CheckboxBlankOutline;
								c.ChosenColor = "White";
							}
							return true;
						});
					break;
			}
		}
	}
}
