/*
 * Holds the signed-in customer for the client screens and provides their navigation: account edit,
 * categories, order management, delivery confirmation by barcode scan, and logout. It is
 * registered with DependencyService, and the customer view model writes Client through that shared
 * instance on login. LoadDataCommand can refresh Client from sStoreAppUserInfo.CurClient.
 */
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_ExtraViewModel))]

namespace sApp.ViewModels
{
    using System;
    using System.Windows.Input;

    using Xamarin.Forms;
    using ZXing;
    using ZXing.Mobile;
    using ZXing.Net.Mobile.Forms;
    using Plugin.Media;
    using Plugin.Media.Abstractions;

    using sApp.Models;
    using sApp.Azures;
    using sApp.Views;
    using sApp.DependencyServices;
    using sApp.Favorite;

    using Newtonsoft.Json;

    using ZebraRfidSdk;

    using ZXing.Client.Result;

    using Syncfusion.XlsIO;

    using Microsoft.WindowsAzure.Storage.Auth;
    using Microsoft.WindowsAzure.Storage.Blob;

    using Xamarin.Essentials;

    public class sStore_Client_ExtraViewModel : ViewModelBase
    {
        private sStore_T_Customer _client;
        public sStore_Client_ExtraViewModel()
        {
            // A blank customer gives bindings to Client's fields an object before any login.
            Client = new sStore_T_Customer();
        }
        public sStore_T_Customer Client
        {
            get => _client;
            set
            {
                if (SetProperty(ref _client, value))
                    RaisePropertyChanged(nameof(Client));
            }
        }

        public ICommand LoadDataCommand => new Command((e) =>
        {
            Client = sStoreAppUserInfo.CurClient;
        });

        public ICommand EditAccountCommand => new Command(async (e) =>
        {
            // The edit page receives its title text as a constructor argument.
            await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_EditClientView("Chỉnh sửa người dùng"));
        });

        public ICommand Navigate2CategoryCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_CategoryView());
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand Navigate2OrderManagementCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_OrderManagementView());
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand ConfirmShippingCommand => new Command(async (e) =>
        {
            try
            {
                var scanner = new ZXing.Net.Mobile.Forms.ZXingScannerPage();

                scanner.Title = "Xác nhận giao hàng";

                await Application.Current.MainPage.Navigation.PushAsync(scanner);

                // The handler is attached after the push completes. Only the first result is
                // acted on; later results from continuous scanning are ignored.
                var handled = 0;
                scanner.OnScanResult += (result) =>
                {
                if (System.Threading.Interlocked.Exchange(ref handled, 1) == 1)
                    return;
                // Scan results can arrive off the UI thread, so navigation is marshaled to the
                // main thread. The scanner page is popped first, then the confirmation page opens
                // with the scanned text.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.Navigation.PopAsync();

                    await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReturnOrderConfirm(result.Text));
                });
                };
            }
            catch (System.Exception ex)
            {

            }
        });

        /// <summary>
        /// Logout only pops the current page. Client and sStoreAppUserInfo.CurClient keep the last
        /// customer.
        /// </summary>
        public ICommand LogoutCommand => new Command((e) =>
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (System.Exception)
            {

            }
        });
    }
}
