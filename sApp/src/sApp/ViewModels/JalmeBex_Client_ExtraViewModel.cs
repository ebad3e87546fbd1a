/*
 * Serves the client's account menu and registers itself with DependencyService. LoadDataCommand
 * copies the current client from JalmeBexAppUserInfo. Most of the other commands push a page onto
 * the main page's navigation stack and swallow any exception. ConfirmShippingCommand opens a
 * barcode scanner and passes the first scanned text to a confirmation page.
 * Navigate2SystemAboutCommand shows an about page as an animated popup, and LogoutCommand pops the
 * current page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using sApp.Views;
using sApp.Models;
using ZXing.Net.Mobile.Forms;
using System.Windows;
using Microsoft.WindowsAzure.Storage.Blob;
using ZXing;
using SQLite;
using sApp.Favorite;
using sApp.Azures;
using Application = Xamarin.Forms.Application;
using ZXing.Mobile;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Shared.Protocol;
using Microsoft.WindowsAzure.Storage.Blob.Protocol;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_Client_ExtraViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_Client_ExtraViewModel : ViewModelBase
    {
        /// <summary>
        /// Client starts as an empty customer, so bindings have an object to read before
        /// LoadDataCommand runs.
        /// </summary>
        public JalmeBex_Client_ExtraViewModel()
        {
            Client = new JalmeBex_T_Customer();
        }

        JalmeBex_T_Customer _client;
        public JalmeBex_T_Customer Client
        {
            get { return _client; }
            set
            {
                if (SetProperty(ref _client, value))
                    RaisePropertyChanged(nameof(Client));

            }
        }

        /// <summary>
        /// Client takes the same reference held by JalmeBexAppUserInfo.CurClient, so it is null
        /// when no client is set there.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(e =>
                {
                    Client = JalmeBexAppUserInfo.CurClient;
                });
            }
        }

        /// <summary>
        /// The string passed to the edit view is its title. This push has no try, unlike the
        /// navigation commands below it.
        /// </summary>
        public ICommand EditAccountCommand
        {
            get
            {
                return new Command(async e =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_EditClientView("Chỉnh sửa người dùng"));
                });
            }
        }

        public ICommand Navigate2CategoryCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CategoryView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2ProductCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ProductView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2TagCheckCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_Client_TagCheckView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2OrderManagementCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ReturnOrderListView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand ConfirmShippingCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {

                        // The scanner page is pushed first and the result handler is attached
                        // after the push completes.
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Xác nhận giao hàng";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);

                        // OnScanResult can fire more than once per read; only the first call pops the
                        // scanner page and pushes a confirm page with the scanned text.
                        bool handled = false;
                        scanner.OnScanResult += (result) =>
                        {
                            if (handled)
                                return;
                            handled = true;
                            // Scanning is turned off right after the first result, so the camera
                            // stops reporting while the pages change.
                            scanner.IsScanning = false;

                            // Marshal our actions back onto the UI thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Pop the scanner page.
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // Popping before pushing keeps the scanner off the stack, so going
                                // back from the confirmation page lands on the page that started
                                // the scan. The confirmation page receives the raw scanned text.
                                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ReturnOrderConfirm(result.Text));
                            }
                           );
                        };

                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        
        /// <summary>
        /// The Obsolete attribute makes the C# compiler warn on references from code. A XAML
        /// binding finds the property by name at run time, so it gets no such warning.
        /// </summary>
        [Obsolete]
        public ICommand Navigate2SystemAboutCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        try
                        {
                            var value = new JalmeBex_SystemAboutView();
                            // The popup enters from the right and leaves to the left, scaling as
                            // it moves.
                            var animation = new ScaleAnimation();
                            animation.PositionIn = MoveAnimationOptions.Right;
                            animation.PositionOut = MoveAnimationOptions.Left;
                            value.Animation = animation;
                            await PopupNavigation.PushAsync(value);

                        }
                        catch (Exception)
                        {
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
        /// <summary>
        /// Logging out here only pops the current page, without awaiting it.
        /// JalmeBexAppUserInfo.CurClient and the rest of the stored user state are left as they
        /// were.
        /// </summary>
        public ICommand LogoutCommand
        {
            get
            {
                return new Command((e) =>
                {

                    try
                    {
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
