/*
 * A menu view model whose commands open other pages by pushing new views onto the navigation stack
 * of Application.Current.MainPage, or sign the user out. The constructor binds six
 * DelegateCommands to private handlers with CanNavigate as their can-execute check. Two more
 * navigation commands are built as new Command objects on each property read. Handler failures are
 * caught and written to Debug output rather than rethrown. The customer entry runs a geocoding
 * lookup and prints the result instead of changing pages.
 */
using System;
using System.Linq;
using sApp.Azures;
using sApp.Favorite;

using Xamarin.Forms;
using Xamarin.Essentials;

using System.Windows.Input;
using System.Diagnostics;

using Microsoft.WindowsAzure.Storage.Blob;
using ZebraRfidSdk;
using sApp.Models;
using sApp.Views;
using Plugin.Media;
using sApp.Mvvm.Commands;

namespace sApp.ViewModels
{
    public class sShop_Shop_ExtraViewModel : ViewModelBase
    {
        public sShop_All_LoginViewModel VmsShop_LoginViewModel { get; set; }
        /// <summary>
        /// The DelegateCommands are created once in the constructor. The Command-returning
        /// properties below build a new instance each time they are read.
        /// </summary>
        public DelegateCommand Navigate2CategorySystemCommand { get; }
        public DelegateCommand Navigate2ReportSystemCommand { get; }
        public DelegateCommand Navigate2PartnerAdsCommand { get; }
        public DelegateCommand Navigate2BradariaAdsCommand { get; }
        public DelegateCommand Navigate2NotificationCommand { get; }
        public DelegateCommand Navigate2CustomerCommand { get; }

        public sShop_Shop_ExtraViewModel()
        {
            Navigate2CustomerCommand = new DelegateCommand(Navigate2Customer, CanNavigate);
            Navigate2CategorySystemCommand = new DelegateCommand(Navigate2CategorySystem, CanNavigate);
            Navigate2ReportSystemCommand = new DelegateCommand(Navigate2ReportSystem, CanNavigate);
            Navigate2PartnerAdsCommand = new DelegateCommand(Navigate2PartnerAds, CanNavigate);
            Navigate2BradariaAdsCommand = new DelegateCommand(Navigate2BradariaAds, CanNavigate);
            Navigate2NotificationCommand = new DelegateCommand(Navigate2Notification, CanNavigate);
            // The login and tabbed-page view models are taken from DependencyService rather than
            // created, so they are the shared instances other view models resolve.
            this.VmsShop_LoginViewModel = DependencyService.Get<sShop_All_LoginViewModel>();
            this.VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }
        public ICommand Navigate2PurchaseOrderCommand
        {
            get
            {
                // Exceptions from PushAsync are caught inside the lambda because an async command
                // body has no caller that awaits it.
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_PurchaseOrderListView());
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                    }
                });
            }
        }
        public ICommand Navigate2SaleOrderCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderCurrentView());
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                    }
                });
            }
        }
        /// <summary>
        /// CanNavigate always returns true, so every DelegateCommand bound to it can always run.
        /// </summary>
        private bool CanNavigate() { return true; }
        private bool CanLogout() { return true; }
        /// <summary>
        /// Runs forward geocoding on a fixed address, reverse-geocodes the first location found and
        /// prints the first placemark's fields to the console. No page is pushed.
        /// </summary>
        private async void Navigate2Customer()
        {
            try
            {
                try
                {
                    var locations = await Geocoding.GetLocationsAsync("12 Sample Street, Ward 1, District 1, Example City");

                    // A lookup with no results gives a null location. The failure that follows
                    // lands in the general catch below.
                    var location = locations?.FirstOrDefault();
                    var placemarks = await Geocoding.GetPlacemarksAsync(location);

                    var placemark = placemarks?.FirstOrDefault();

                    // With no placemark, nothing is printed and the method simply returns.
                    if (placemark != null)
                    {
                        var geocodeAddress =
                            $"AdminArea:       {placemark.AdminArea}\n" +
                            $"CountryCode:     {placemark.CountryCode}\n" +
                            $"CountryName:     {placemark.CountryName}\n" +
                            $"FeatureName:     {placemark.FeatureName}\n" +
                            $"Locality:        {placemark.Locality}\n" +
                            $"PostalCode:      {placemark.PostalCode}\n" +
                            $"SubAdminArea:    {placemark.SubAdminArea}\n" +
                            $"SubLocality:     {placemark.SubLocality}\n" +
                            $"SubThoroughfare: {placemark.SubThoroughfare}\n" +
                            $"Thoroughfare:    {placemark.Thoroughfare}\n";

                        Console.WriteLine(geocodeAddress);
                    }
                    return;
                }
                catch (FeatureNotSupportedException)
                {
                    // Feature not supported on device
                    return;
                }
                catch (FeatureNotEnabledException)
                {
                    // Feature not enabled on device
                    return;
                }
                catch (PermissionException)
                {
                    // Permissions not granted
                    return;
                }
                catch (Exception)
                {
                    // Unable to get location
                    return;
                }
            }
            catch (Exception)
            {
            }
        }
        private async void Navigate2CategorySystem()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_CategorySystemView());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        /// <summary>
        /// Running the report command does nothing, because this handler has an empty body.
        /// </summary>
        private async void Navigate2ReportSystem()
        {
        }
        /// <summary>
        /// Opens the same view as Navigate2BradariaAds.
        /// </summary>
        private async void Navigate2PartnerAds()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_BradariaAdsView());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Handlers are async void, so each one wraps PushAsync in its own try/catch; an exception
        /// escaping here would not reach the DelegateCommand.
        /// </summary>
        private async void Navigate2BradariaAds()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_BradariaAdsView());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        private async void Navigate2Notification()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_MessageView());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        public ICommand LogoutCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // Marks the session logged out and drops the current user.
                        sShopAppUserInfo.LoginState = "Đã đăng xuất";
                        // After this, constructing a new sShop_Shop_DashboardViewModel throws
                        // until CurUser is set again, because its constructor reads
                        // CurUser.Customer.
                        sShopAppUserInfo.CurUser = null;
                        // Pops the signed-in main view back to the login page beneath it.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        // A failed pop is only logged, and the user stays logged out even if the
                        // page did not change.
                        Debug.WriteLine(ex.Message);
                    }
                });
            }
        }
    }
}
