/*
 * Builds the XAML page and, on each appearance, calls the bound view model's appearing hook, then
 * its after-refresh hook.
 */
using Xamarin.Forms;

namespace sApp.Views
{
	public partial class sShop_Client_SaleOrderViewView : ContentPage
	{
		public sShop_Client_SaleOrderViewView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Casts BindingContext on every read, so a missing or other-typed context makes
        /// OnAppearing throw.
        /// </summary>
        public sApp.ViewModel.sShop.sShop_saleOrderViewVM VM { get => (sApp.ViewModel.sShop.sShop_saleOrderViewVM)BindingContext; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            VM.UponOnAppearing();
            VM.AfterRefresh();
        }
    }
}
