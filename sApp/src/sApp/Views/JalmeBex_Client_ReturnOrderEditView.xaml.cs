/*
 * Page for editing the lines of a return order. Both constructors resolve the return-order view
 * model through DependencyService, hide the navigation bar, build the XAML and bind the page to
 * that view model. A gesture handler reads the touched line from the sender's binding context and
 * marks that line in the view model's DetailItems. A single tap toggles the line's extra display.
 * A long press always turns it on and then opens a row-note popup.
 */
using Syncfusion.DataSource.Extensions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReturnOrderEditView : ContentPage
    {
        public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_Client_ReturnOrderEditView()
        {
            // By default DependencyService.Get returns one global instance, so this page works on
            // the same view model state as other code that resolves it.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }
		public JalmeBex_Client_ReturnOrderEditView(string command_)
		{
			VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			BindingContext = VmJalmeBex_ReturnOrderViewModel;
		}
		[Obsolete]
		async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
		{
			// Each gesture view in the list is bound to one detail line, which is why the cast is
			// made.
			var item = (JalmeBex_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
			switch (e.GestureType)
			{
				case GestureType.LongPress:
					// The predicate runs on the first line with a matching Id, changes it and
					// returns true, so the loop stops there. A quantity of 0 is raised to 1.
					VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
					 {
						 c.IsDisplayExtra = true;
						 if (c.IsDisplayExtra == true)
						 {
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
					// The popup reads its target row from SelectedDetailItem, so this must be set
					// before the push.
					VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = item;
					var popupPage3 = new
                        JalmeBex_ReturnOrderDetailRowNoteView();
					popupPage3.Animation = new
                        ScaleAnimation
					{
						PositionIn = MoveAnimationOptions.Right,
						PositionOut = MoveAnimationOptions.Left
					};
					await PopupNavigation.PushAsync(popupPage3, true);
					break;
				case GestureType.SingleTap:
					// Example: a line with the extra display off and quantity 0 becomes on,
					// quantity 1, a marked checkbox and Wheat. A second tap turns it off with a
					// blank checkbox and White, and the quantity stays 1.
					VmJalmeBex_ReturnOrderViewModel.SelectedDetailItem = VmJalmeBex_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
					 {
						 c.IsDisplayExtra = !c.IsDisplayExtra;
						 if (c.IsDisplayExtra == true)
						 {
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
					break;
				default:
					break;
			}
		}
	}
}
