/*
 * Drives the customer account screens: registering or editing the signed-in customer's record,
 * opening the table booking and order pages, and logging out. Load fills Item with the customer
 * whose Id matches the current user's IdCustomer. Save validates Item, fills in coordinates from a
 * geocoded address or the device's last known location, then adds or updates it depending on the
 * Command mode string. EditAccountCommand sets that mode to "Edit" before opening
 * sShop_RegisterUserView, and Load does nothing while the mode is "Add". Because the class is
 * registered with DependencyService, instances resolved through it are shared by default.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm.Commands;
using sApp.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Client_AccountViewModel))]

namespace sApp.ViewModels
{
    public class sShop_Client_AccountViewModel : ViewModelBase
    {
        private string _customerName;
        private string _command;
        private string _pageTitle;
        private ObservableCollection<sShop_T_Customer> _items;
        private string _requiredTextColor;

        /// <summary>
        /// Evaluated on each read, so a fallback sShop_CustomerDataStore is created per access when
        /// none is registered.
        /// </summary>
        public sShop_IDataStore<sShop_T_Customer> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Customer>>() ?? new sShop_CustomerDataStore();
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand SaveCommand { get; }

        /// <summary>
        /// Starts non-null so CanSave can read its fields before any load.
        /// </summary>
        private sShop_T_Customer _item = new sShop_T_Customer();

        public sShop_Client_AccountViewModel()
        {
            Items = new ObservableCollection<sShop_T_Customer>();
            LoadCommand = new DelegateCommand(Load, CanLoad);
            SaveCommand = new DelegateCommand(Save, null);
        }
        public string PageTitle
        {
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
            get
            {
                return _pageTitle;
            }
        }
        public string Command
        {
            set
            {
                if (SetProperty(ref _command, value))
                {
                    RaisePropertyChanged("Command");
                }
            }
            get
            {
                return _command;
            }
        }
        public sShop_T_Customer Item
        {
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged("Item");
                }
            }
            get
            {
                return _item;
            }
        }

        public ObservableCollection<sShop_T_Customer> Items
        {
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
            get
            {
                return _items;
            }
        }

        public string CustomerName
        {
            set
            {
                if (SetProperty(ref _customerName, value))
                {
                    RaisePropertyChanged("CustomerName");
                }
            }
            get
            {
                return _customerName;
            }
        }
        public string RequiredTextColor
        {
            set
            {
                if (SetProperty(ref _requiredTextColor, value))
                {
                    RaisePropertyChanged("RequiredTextColor");
                }
            }
            get
            {
                return _requiredTextColor;
            }
        }
        /// <summary>
        /// Switches the mode Save reads to "Edit" and opens the registration view. PushAsync is not
        /// awaited, so the command returns before navigation finishes.
        /// </summary>
        public ICommand EditAccountCommand
        {
            get
            {
                var cmd = new Command((e) =>
                {
                    Command = "Edit";
                    PageTitle = "CHỈNH SỬA TÀI KHOẢN";
                    Application.Current.MainPage.Navigation.PushAsync(new sShop_RegisterUserView());
                });
                return cmd;
            }
        }
        private bool CanLoad()
        {
           return true;
        }
        /// <summary>
        /// Runs through LoadCommand as async void. In "Add" mode it returns at once, leaving Item
        /// as the form holds it.
        /// </summary>
        private async void Load()
        {
            if (Command == "Add")
                return;
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                Items.Clear();
                var lst = await DataStore.GetItemsAsync();
                // Picks the customer whose Id equals CurUser.IdCustomer. With no match, Item keeps
                // its current value; any exception, including one from a null CurUser, replaces
                // Item with an empty customer.
                var obj = lst?.Where(x => x.Id == sShopAppUserInfo.CurUser.IdCustomer).FirstOrDefault();
                if (obj != null)
                {
                    Item = obj;
                }
            }
            catch (Exception ex)
            {
                Item = new sShop_T_Customer();
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Checks silently whether the required fields are filled; the alert is shown by Save.
        /// </summary>
        private bool CanSave()
        {
            // All four fields must be non-empty. For example, UserName "a", Password "", Name "b"
            // and Address "c" returns false because of Password.
            if (string.IsNullOrEmpty(Item.UserName) ||
                string.IsNullOrEmpty(Item.Password) ||
                string.IsNullOrEmpty(Item.Name) ||
                string.IsNullOrEmpty(Item.Address)
                )
            {
                return false;
            }
            return true;
        }
        private async void Save()
        {
            // Validation runs before the IsBusy guard, so the missing-fields alert appears even
            // while another save is running.
            if (!CanSave())
            {
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Thông tin đăng ký chưa đủ. Hãy điền vào các trường có dấu (*)", "Đóng");
                return;
            }
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                try
                {
                    // The chosen button's text is compared with the two labels passed here. The
                    // cancel label and any other result fall through to the final branch, so
                    // geocoding the address is the default.
                    var action = await Application.Current.MainPage.DisplayActionSheet("Lưu vị trí", "Mặc định", null,
                        "Lưu vị trí từ địa chỉ", "Lưu vị trí từ GPS");
                    if (action.Contains("Lưu vị trí từ địa chỉ"))
                    {
                        // Only the first geocoding result is used; with no results, the
                        // coordinates keep their previous values.
                        var locations = await Geocoding.GetLocationsAsync(Item.Address);
                        var location = locations?.FirstOrDefault();
                        if (location != null)
                        {
                            // double.ToString() formats with the current culture, so the stored
                            // strings can carry a comma as decimal separator on some devices.
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                    }
                    else
                    if (action.Contains("Lưu vị trí từ GPS"))
                    {
                        // Reads the cached last known fix and does not request a new one.
                        Location location = await Geolocation.GetLastKnownLocationAsync();
                        Item.Latitude = location.Latitude.ToString();
                        Item.Longtitude = location.Longitude.ToString();
                    }
                    else
                    {                        
                        var locations = await Geocoding.GetLocationsAsync(Item.Address);                        
                        var location = locations?.FirstOrDefault();
                        if (location != null)
                        {
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Handle exception that may have occurred in geocoding
                }
                // Any failure in the location step is caught by the inner catch, so saving goes on
                // with whatever coordinates Item already had. The user name is then also stored as
                // the phone number.
                Item.Phone = Item.UserName;
                if (Command == "Add")
                {
                    try
                    {
                        // An absent key yields null. If SecureStorage throws, the empty catch
                        // leaves Item.DeviceId unchanged and registration continues.
                        Item.DeviceId = await SecureStorage.GetAsync("DeviceId");
                    }
                    catch
                    {

                    }
                    var ret = await DataStore.AddItemAsync(Item);
                    if (ret != null)
                    {
                        // A successful add resets the form to an empty customer before leaving the
                        // page, so the next use of this view model starts blank.
                        Item = new sShop_T_Customer();

                        await Application.Current.MainPage.Navigation.PopAsync();

                    }
                }
                else 
                if (Command == "Edit")
                {
                    var ret = await DataStore.UpdateItemAsync(Item);
                    // Only a true result closes the page; otherwise the user stays on the form
                    // with no message.
                    if (ret == true)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Store or navigation errors from either branch reach the user through the
                // exception's message.
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", ex.Message, "Đóng");
            }
            finally
            {
                IsBusy = false;
            }
        }
        public ICommand BookTableCommand
        {
            get
            {
                // Sets the title and pushes the booking view without awaiting it. The two order
                // commands below follow the same pattern with their own views.
                var cmd = new Command((e) =>
                {
                    try
                    {
                        PageTitle = "Đặt bàn";
                        Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_ServiceTableView());
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
        public ICommand ViewOrderStatusCommand
        {
            get
            {
                var cmd = new Command((e) =>
                {
                    try
                    {
                        PageTitle = "Theo dõi đơn hàng";
                        _ = Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderStatusView());
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
        public ICommand ViewOrderHistoryCommand
        {
            get
            {
                var cmd = new Command((e) =>
                {
                    try
                    {
                        PageTitle = "Lịch sử đặt hàng";
                        _ = Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderHistoryView());
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                var cmd = new Command((e) =>
                {
                    try
                    {
                        // Pops without awaiting, so failures during navigation do not reach this
                        // catch.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
        public ICommand LogoutCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    try
                    {
                        // Logout marks the session logged out, drops the current user, resets the
                        // form and pops the signed-in main view back to the login page beneath it.
                        sShopAppUserInfo.LoginState = "Đã đăng xuất";
                        sShopAppUserInfo.CurUser = null;
                        Item = new sShop_T_Customer();
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
    }
}
