/*
 * Navigation hub for client orders: its commands open the receive-order list or the return-order
 * list, or pop the current page. It holds no state.
 */
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_OrderManagementViewModel))]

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

    public class sStore_Client_OrderManagementViewModel : ViewModelBase
    {
        public sStore_Client_OrderManagementViewModel()
        {
        }

        /// <summary>
        /// Failures while building or pushing the list page are caught and dropped, leaving the
        /// user on this page.
        /// </summary>
        public ICommand Navigate2ReceiveOrderCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReceiveOrderListView());
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand Navigate2ReturnOrderCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReturnOrderListView());
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // The pop is not awaited, so the catch only sees exceptions raised before the pop
                // task is returned.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (System.Exception)
            {

            }
        });
    }
}
