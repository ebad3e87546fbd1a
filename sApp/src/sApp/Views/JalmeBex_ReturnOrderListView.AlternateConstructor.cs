/*
 * Connects the return-order list page to its view model. When a binding context arrives, the page
 * hands the view model callbacks that show an order's extra-actions panel and open the filter and
 * sort popups. Gestures on the overlay close that panel, and the hardware back button runs the
 * view model's back command.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.SfBadgeView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderListView : ContentPage
    {
		public JalmeBex_ReturnOrderListView()
		{
			InitializeComponent();
			this.BindingContextChanged += JalmeBex_ReturnOrderListView_BindingContextChanged;
		}

		private void JalmeBex_ReturnOrderListView_BindingContextChanged(object sender, EventArgs e)
		{
			// This runs on every context change; a null context is skipped, so callbacks are only
			// assigned once a view model is present.
			if ((sender as JalmeBex_ReturnOrderListView).BindingContext != null)
			{
				var viewModel = ((sender as JalmeBex_ReturnOrderListView).BindingContext as Vm.JalmeBex_ReturnOrderListViewModel);
				viewModel.SyncSaleOrderShowAction = ShowMoreButton;
				viewModel.FilterAction = async () => await CoreUtils.Navigation.OpenPopupAsync(new Popup.JalmeBex_ReturnOrderListFilterPopup(viewModel));
				viewModel.SortAction = async () => await CoreUtils.Navigation.OpenPopupAsync(new Popup.JalmeBex_ReturnOrderListSortPopup(viewModel));
			}
		}

		private void ShowMoreButton(Model.DMSSaleOrder model)
		{
			// A null address leaves the label showing the previous order's text.
			if (model.Address != null)
				AddressLabel.Text = model.Address.ToUpper();

			IsShowTransparentGrid = true;
			ShowMore(model);
		}

		private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
			if (e.GestureType == XLabs.Forms.Controls.GestureType.LongPress || e.GestureType == XLabs.Forms.Controls.GestureType.Tap || e.GestureType == XLabs.Forms.Controls.GestureType.SwipeLeftToRight)
			{
				CloseMoreButton();
			}
		}

		#region Item template
		/// <summary>
		/// Page resources win over application resources; the result is null when neither has the
		/// key or the value is not a Style.
		/// </summary>
		private Style FindStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
		#endregion

		#region Events
		protected override bool OnBackButtonPressed()
		{
			var viewModel = this.BindingContext as ViewModels.JalmeBex_ReturnOrderListViewModel;
			viewModel.GoBackCommand.Execute(null);
			// Returning true stops the platform's default back navigation and leaves navigation to
			// the command.
			return true;
		}
		#endregion
	}
}
