/*
 * Drives customer sign-in and customer list upkeep on the client side. It is registered with
 * DependencyService, so other code that fetches it gets the shared instance. LoadDataCommand fills
 * ShopItems with one shop and selects it. LoginCommand then checks the device's last known
 * position against that shop and looks up the customer by device id, name and password. It
 * publishes the result to the shared Extra view model and sStoreAppUserInfo.CurClient before
 * opening the main view. The add, edit, choose, delete and save commands all act on SelectedItem,
 * which the edit page and the return-order view model read.
 */
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_CustomerViewModel))]

namespace sApp.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Xamarin.Forms;
    using ZXing;
    using ZXing.Mobile;
    using ZXing.Net.Mobile.Forms;
    using Plugin.Media;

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

    public class sStore_Client_CustomerViewModel : ViewModelBase
    {
        private string _pageTitle;

        private sStore_T_Customer _selectedItem;

        private ObservableCollection<sStore_T_Customer> _items;

        private ObservableCollection<sStore_T_Customer> _curItems;

        private string _name;

        private string _password;

        private string _loginStatus;

        private ObservableCollection<sStore_T_Shop> _shopItems;

        private sStore_T_Shop _selectedShop;

        #region View Model
        /// <summary>
        /// Collections start empty rather than null, so bindings and Clear/Add calls work before
        /// any load. The two other view models come from DependencyService, whose default fetch
        /// returns one global instance per type. Values written to them here are therefore seen by
        /// the screens bound to those instances.
        /// </summary>
        public sStore_Client_CustomerViewModel()
        {
            SelectedItem = new sStore_T_Customer();
            Items = new ObservableCollection<sStore_T_Customer>();
            CurItems = new ObservableCollection<sStore_T_Customer>();
            ShopItems = new ObservableCollection<sStore_T_Shop>();

            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            VmsStore_Client_ExtraViewModel = DependencyService.Get<sStore_Client_ExtraViewModel>();
        }

        public sStore_ReturnOrderViewModel VmsStore_ReturnOrderViewModel { get; set; }
        public sStore_Client_ExtraViewModel VmsStore_Client_ExtraViewModel { get; set; }
        #endregion

        #region Service Properties
        /// <summary>
        /// Resolved again on every access. When no store is registered for the customer type, a
        /// fresh sStore_Client_CustomerDataStore is built each time, so nothing is kept between
        /// calls.
        /// </summary>
        public sStore_Client_IDataStore<sStore_T_Customer> DataStore => DependencyService.Get<sStore_Client_IDataStore<sStore_T_Customer>>() ?? new sStore_Client_CustomerDataStore();

        #endregion

        #region Properties
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                    RaisePropertyChanged(nameof(Name));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value))
                    RaisePropertyChanged(nameof(Password));
            }
        }

        public string LoginStatus
        {
            get => _loginStatus;
            set
            {
                if (SetProperty(ref _loginStatus, value))
                    RaisePropertyChanged(nameof(LoginStatus));
            }
        }

        public sStore_T_Customer SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public sStore_T_Shop SelectedShop
        {
            get => _selectedShop;
            set
            {
                if (SetProperty(ref _selectedShop, value))
                    RaisePropertyChanged(nameof(SelectedShop));
            }
        }

        public ObservableCollection<sStore_T_Customer> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<sStore_T_Customer> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }

        public ObservableCollection<sStore_T_Shop> ShopItems
        {
            get => _shopItems;
            set
            {
                if (SetProperty(ref _shopItems, value))
                    RaisePropertyChanged(nameof(ShopItems));
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of a command property builds a new Command, so a binding keeps whichever
        /// instance it read first. IsBusy stops a second login from starting while one is running,
        /// and the finally block clears it on every exit, including the early returns.
        /// </summary>
        public ICommand LoginCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                try
                {
                    // A missing last-known location, or no SelectedShop because LoadDataCommand
                    // has not run, ends up in the catch below and is reported the same way as
                    // being out of the service area.
                    var location = await Geolocation.GetLastKnownLocationAsync();

                    double distance = Location.CalculateDistance(location, SelectedShop.GPSLocation, DistanceUnits.Kilometers);

                    // Only positions under 100 km from the shop go on to the credential check. At
                    // 100 km or more, the status is set and the command stops.
                    if (distance < 100)
                    {

                    }
                    else
                    {
                        LoginStatus = "Khách hàng ở ngoài khu vực phục vụ";

                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    LoginStatus = "Khách hàng ở ngoài khu vực phục vụ";

                    return;
                }

                // The device id is read on the thread pool and awaited, then sent together with
                // Name and Password. A null result from the store leaves LoginStatus unchanged and
                // stays on this page.
                Task<string> task = Task.Run(() => SecureStorage.GetAsync("DeviceId"));

                sStore_T_Customer getCustomer = await DataStore.GetItemAsync(await task, Name, Password);

                if (getCustomer != null)
                {
                    // The shared Extra view model and the global current client both receive the
                    // same instance. Later screens read the signed-in customer from either one, so
                    // it is set before the tabs open and load.
                    VmsStore_Client_ExtraViewModel.Client = sStoreAppUserInfo.CurClient = getCustomer;

                    SelectedItem = getCustomer;

                    // The main view is pushed only after the customer is stored, so its first load
                    // finds CurClient set.
                    await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_MainView());
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions from the store lookup or from the navigation show the general sign-in
                // failure text.
                LoginStatus = "Đăng nhập không thành công";

                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Replaces the shop list with one fixed shop and selects it. LoginCommand needs that
        /// selection as its distance reference.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                ShopItems.Clear();

                var item = new sStore_T_Shop();

                item.ImageURI = "https://cdn.icon-icons.com/icons2/1603/PNG/512/real-setate-house-home-apartment_108558.png";
                item.Code = "Cơ sở Phú Quốc";
                item.Name = "Cơ sở Phú Quốc";
                item.Latitude = "10,2";
                item.Longtitude = "103,96";
                // The coordinates use a comma as decimal separator, so they are parsed with the
                // vi-VN culture: "10,2" becomes 10.2 and "103,96" becomes 103.96. An
                // invariant-culture parse would read "10,2" as 102.
                item.GPSLocation = new Location(double.Parse(item.Latitude, new CultureInfo("vi-VN")), double.Parse(item.Longtitude, new CultureInfo("vi-VN")));
                
                ShopItems.Add(item);

                SelectedShop = item;
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Hands the selected customer to the return-order view model as both the customer and the
        /// one being edited, using the same instance for both, then returns to the previous page.
        /// </summary>
        public ICommand ChooseCustomerCommand => new Command(async (e) =>
        {
            VmsStore_ReturnOrderViewModel.Customer = SelectedItem;
            VmsStore_ReturnOrderViewModel.CustomerForEdit = SelectedItem;

            await Application.Current.MainPage.Navigation.PopAsync();
        });

        public ICommand AddCustomerCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm khách hàng";

                // A blank customer replaces the selection so the edit page opens empty. The save
                // path below sends it through UpdateItemAsync.
                SelectedItem = new sStore_T_Customer();

                await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerEditView());
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand EditCustomerCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa khách hàng";

                // Unlike AddCustomerCommand, this keeps the current SelectedItem, so the edit page
                // shows that customer and changes it in place.
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerEditView());
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand DeleteCustomerCommand => new Command(async (e) =>
        {
            try
            {
                // The item leaves the list only when the store delete succeeds.
                var item = SelectedItem;
                // Items.Remove matches by reference, so this works only while SelectedItem is the
                // same object that sits in Items.
                if (await DataStore.DeleteItemAsync(item.Id))
                {
                    Items.Remove(item);
                }
            }
            catch (System.Exception ex)
            {

            }
        });

        public ICommand SaveCustomerCommand => new Command(async (e) =>
        {
            try
            {
                // A false result is turned into an exception so that its message reaches the alert
                // below. The page is popped only when the update succeeded.
                if (!await DataStore.UpdateItemAsync(SelectedItem))
                    throw new System.Exception("Không lưu được dữ liệu.");

                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (System.Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Lỗi", ex.Message, "OK");
            }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (System.Exception)
            {

            }
        });
        #endregion
    }
}
