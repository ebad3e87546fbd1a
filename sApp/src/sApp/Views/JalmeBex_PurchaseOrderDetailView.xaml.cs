/*
 * Shows receive-order detail rows bound to a view model taken from DependencyService, so pages
 * share one instance by default. A long press on a row toggles its extra display, gives it a
 * quantity of at least one when shown, swaps its checkbox icon and color, and makes it the
 * selected detail item.
 */
using System.Linq;
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_PurchaseOrderDetailView : ContentPage
    {
		public JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveOrderViewModel { get; set; }
		public JalmeBex_PurchaseOrderDetailView()
		{
			VmJalmeBex_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
			NavigationPage.SetHasNavigationBar(this, false);
			this.InitializeComponent();
			BindingContext = VmJalmeBex_ReceiveOrderViewModel;
		}

		
		public JalmeBex_PurchaseOrderDetailView(string command_)
		{
			VmJalmeBex_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
			NavigationPage.SetHasNavigationBar(this, false);
			this.InitializeComponent();
			BindingContext = VmJalmeBex_ReceiveOrderViewModel;
		}

		private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
			// The pressed row is found through the gesture view's binding context.
			var item = ((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext as JalmeBex_T_ReceiveOrderDetailEx;
			switch (e.GestureType)
			{
				case XLabs.Forms.Controls.GestureType.LongPress:
					{
						// The predicate toggles the item and returns true, so only the first item
						// with a matching Id changes and becomes the selection.
						this.VmJalmeBex_ReceiveOrderViewModel.SelectedDetailItem = VmJalmeBex_ReceiveOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
						{
							c.IsDisplayExtra = !c.IsDisplayExtra;
							if (c.IsDisplayExtra == true)
							{
								// An expanded row starts at quantity 1 rather than 0.
								if (c.Quantity == 0)
								{
									c.Quantity = 1;
								}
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
					}
					break;
			}
		}
	}
}
