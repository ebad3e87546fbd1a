/*
 * Shows a list of sale orders bound to a shared view model and lets a single tap open one order's
 * extra details. Tapping a row toggles that order's details and salmon highlight and collapses and
 * whitens every other row, so at most one order is expanded at a time.
 */
using System.Linq;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views {

/// <summary>
/// Đơn hàng bán hàng trạng thái
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class sShop_Client_SaleOrderStatusView : ContentPage {

	#region Set-Get

	public sApp.ViewModels.sShop_Client_SaleOrderListViewModel VmsShop_Client_SaleOrderListViewModel { get; set; }

	#endregion

	#region Khởi tạo

	/// <summary>
    /// Đơn hàng bán hàng
    /// </summary>
    public sShop_Client_SaleOrderStatusView() {
		// DependencyService.Get returns a global instance by default, so the title set below also
		// applies to other users of this view model.
		this.VmsShop_Client_SaleOrderListViewModel = DependencyService.Get<sApp.ViewModels.sShop_Client_SaleOrderListViewModel>();
		NavigationPage.SetHasNavigationBar(this, false);
        InitializeComponent();

	 	this.VmsShop_Client_SaleOrderListViewModel.PageTitle = "THEO DÕI ĐƠN HÀNG";

        this.BindingContext = this.VmsShop_Client_SaleOrderListViewModel;
    }



	#endregion

	#region Event

	      /// <summary>
    /// GesturesContentView Gesture Recognized
    /// </summary>
    private void GesturesContentView_GestureRecognized(object sender, GestureResult e) {
        // The cast expects the tapped view's BindingContext to be an sShop_V_SaleOrder.
        var item = (sShop_V_SaleOrder)((GesturesContentView)sender).BindingContext;
        switch (e.GestureType) {
            case GestureType.SingleTap: {
                this.VmsShop_Client_SaleOrderListViewModel.SelectedItem	 = item;
                // All is used only to visit items; returning true keeps it from stopping early, so
                // every row is updated.
                this.VmsShop_Client_SaleOrderListViewModel.Items.All(c=> {
                    if(c.Id == item.Id){
                        c.IsDisplayExtra	 = !c.IsDisplayExtra;
                        // For example, a collapsed tapped row becomes expanded and LightSalmon;
                        // tapping it again turns it White.
                        if(c.IsDisplayExtra.Value){
                            c.ChosenColor	 = "LightSalmon";    
                        }
                        else{
                             c.ChosenColor	 = "White"; 
                        }
                    }
                    else{
                        c.ChosenColor	 = "White";  
                        c.IsDisplayExtra	 = false;
                    }
                    return true;
                });

			}
			// Gestures other than a single tap are ignored.
			break;
        }
    }

	#endregion
}
}
