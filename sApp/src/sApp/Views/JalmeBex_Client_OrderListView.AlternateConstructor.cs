/*
 * Builds the order list page and, the first time it appears, loads its view model's data once,
 * guarded by a flag.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;
using sApp.Models;
using sApp.Resources;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_OrderListView : ContentPage
    {
        public JalmeBex_Client_OrderListView()
        {
            // Must run first, because ItemsListView is created by the XAML this call loads.
            InitializeComponent();

            ItemsListView.ItemTemplate = new DataTemplate(CreateOrderItemView);
            ItemsListView.BindingContext = ViewModel;
            NavigationPage.SetHasBackButton(this, false);
        }

        // Called when View in navigation stack becomes enabled and visible
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag stops later appearances, such as coming back from a pushed page, from
            // loading the data again.
            if (!ViewModel.IsInitData)
            {
                ViewModel.LoadDataFromServer(1);
                ViewModel.LoadFunction();
                ViewModel.IsInitData = true;
            }

        }
    }
}
