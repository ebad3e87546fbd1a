/*
 * Drives a login screen: it fills a shop list, restores a remembered user, shop and auto-login
 * flag from SecureStorage, and signs the user in through the login data store. The constructor
 * reads the saved user and fills Name, Password and IsAutoLogin. LoadCommand then fills Items,
 * restores SelectedShop and calls AutoLogin when CanAutoLogin holds. Login and AutoLogin share one
 * path: read the saved role, require a shop for non-Client roles, fetch the user by name and
 * password, save user, shop and flag back to SecureStorage, then push a main page chosen by the
 * user's group together with the role. Outcomes are reported through Status and IsBusy.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;
using sApp.Azures;
using sApp.Models;
using sApp.Favorite;
using sApp.Mvvm.Commands;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_LoginViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Registered with DependencyService by the assembly attribute above, so other code can obtain
    /// an instance through DependencyService.Get.
    /// </summary>
    public class sShop_All_LoginViewModel : ViewModelBase
    {
        #region Singleton
        /// <summary>
        /// Account view model taken from DependencyService in the constructor; client logins write
        /// the customer id and name into its Item, and Register sets its Command and PageTitle.
        /// </summary>
        public sShop_Client_AccountViewModel VmsShop_Client_AccountViewModel { get; set; }

        #endregion
        /// <summary>
        /// Each read asks DependencyService for a registered login store and builds a new
        /// sShop_LoginDataStore when none is registered, so the lookup repeats on every access.
        /// </summary>
        public sShop_IDataStoreForLogin<sShop_T_User> DataStore => DependencyService.Get<sShop_IDataStoreForLogin<sShop_T_User>>() ?? new sShop_LoginDataStore();
        /// <summary>
        /// Same lookup for the shop store that LoadCommand reads the shop list from.
        /// </summary>
        public sShop_IDataStore<sShop_T_Shop> DataStore2 => DependencyService.Get<sShop_IDataStore<sShop_T_Shop>>() ?? new sShop_ShopDataStore();
        string _name;
        /// <summary>
        /// Login is enabled only when Name and Password are both non-empty, so a change here makes
        /// LoginCommand re-query CanLogin.
        /// </summary>
        public string Name
        {
            set
            {
                if (SetProperty(ref _name, value))
                {
                    LoginCommand.RaiseCanExecuteChanged();
                }

            }
            get
            {
                return _name;
            }
        }
        string _password;
        /// <summary>
        /// Like Name, a change re-evaluates CanLogin through LoginCommand.
        /// </summary>
        public string Password
        {
            set
            {
                if (SetProperty(ref _password, value))
                {
                    LoginCommand.RaiseCanExecuteChanged();
                }

            }
            get
            {
                return _password;
            }
        }
        string _phone;
        /// <summary>
        /// Read by SaveGetPassword to build its alert text.
        /// </summary>
        public string Phone
        {
            set
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged("Phone");
                }

            }
            get
            {
                return _phone;
            }
        }
        string _status;
        /// <summary>
        /// Last login outcome shown to the user; set back to empty after a successful navigation.
        /// </summary>
        public string Status
        {
            set
            {
                if (SetProperty(ref _status, value))
                {
                    RaisePropertyChanged("Status");
                }

            }
            get
            {
                return _status;
            }
        }
        /// <summary>
        /// Nullable but starts false; CanAutoLogin reads .Value, so it must hold a value whenever
        /// Name, Password and the shop name are all set.
        /// </summary>
        bool? _isAutoLogin = false;
        public bool? IsAutoLogin
        {
            set
            {
                if (SetProperty(ref _isAutoLogin, value))
                {
                    RaisePropertyChanged("IsAutoLogin");
                }

            }
            get
            {
                return _isAutoLogin;
            }
        }
        sShop_T_User _item;
        /// <summary>
        /// User returned by the last store lookup in Login or AutoLogin; null when no user matched
        /// the name and password.
        /// </summary>
        public sShop_T_User Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged("Item");
            }
        }
        sShop_T_Shop _selectedShop;
        /// <summary>
        /// The constructor sets an empty shop here first, so the SelectedShop.Name checks in
        /// CanAutoLogin and Login do not start from null; LoadCommand replaces it with the saved
        /// shop.
        /// </summary>
        public sShop_T_Shop SelectedShop
        {
            get { return _selectedShop; }
            set
            {
                if (SetProperty(ref _selectedShop, value))
                    RaisePropertyChanged("SelectedShop");
            }
        }
        /// <summary>
        /// Shop list filled by LoadCommand; the constructor creates it before LoadCommand calls
        /// Clear on it.
        /// </summary>
        public ObservableCollection<sShop_T_Shop> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }
        ObservableCollection<sShop_T_Shop> _items;
        /// <summary>
        /// Each get builds a new Command that pushes the client login page; exceptions from the
        /// push are caught and dropped.
        /// </summary>
        public System.Windows.Input.ICommand GotoClientCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_Client_LoginView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Same as GotoClientCommand, but pushes the shop login page.
        /// </summary>
        public System.Windows.Input.ICommand GotoShopCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_LoginView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Order matters: shops load first, then the saved shop is restored, and only then is
        /// auto-login tried, because CanAutoLogin needs SelectedShop.Name filled.
        /// </summary>
        public System.Windows.Input.ICommand LoadCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                    // Clearing first keeps a reload from listing each shop twice.
                    Items.Clear();
                    var Items2 = await DataStore2.GetItemsAsync();
                    foreach (var searchResult in Items2)
                    {
                        // Resets each shop's display fields to their defaults before it is listed.
                        searchResult.ChosenCaption = "";
                        searchResult.ChosenColor = "White";
                        searchResult.IsDisplayExtra = false;
                        Items.Add(searchResult);
                    }

                    // Task.Run with .Result waits for the stored JSON on a pool thread; a null
                    // result means no shop was saved yet.
                    var item6 = Task.Run(() => SecureStorage.GetAsync("sShopCurShop"));
                    if (item6.Result != null)
                    {
                        // The saved shop becomes both the app-wide current shop and the selected
                        // one, for example the shop a previous Login stored.
                        sShopAppUserInfo.CurShop = JsonConvert.DeserializeObject<sShop_T_Shop>(item6.Result);
                        SelectedShop = sShopAppUserInfo.CurShop;
                    }
                    // Auto-login runs only when name, password and shop name are all filled and
                    // the stored flag is true.
                    if (CanAutoLogin())
                    {
                        AutoLogin();
                    }
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        public DelegateCommand LoginCommand { get; }
        public DelegateCommand AutoLoginCommand { get; }
        public DelegateCommand RegisterCommand { get; }
        public DelegateCommand GetPasswordCommand { get; }
        public DelegateCommand SaveGetPasswordCommand { get; }
        public sShop_All_LoginViewModel()
        {
            try
            {
                SelectedShop = new sShop_T_Shop();
                Items = new ObservableCollection<sShop_T_Shop>();
                VmsShop_Client_AccountViewModel = DependencyService.Get<sShop_Client_AccountViewModel>();
                // Commands are created before Name and Password are assigned below, because those
                // setters call LoginCommand.RaiseCanExecuteChanged.
                LoginCommand = new DelegateCommand(Login, CanLogin);
                AutoLoginCommand = new DelegateCommand(AutoLogin, CanAutoLogin);
                RegisterCommand = new DelegateCommand(Register, CanRegister);
                // GetPassword and SaveGetPassword reuse CanRegister, so like Register they are
                // always enabled.
                GetPasswordCommand = new DelegateCommand(GetPassword, CanRegister);
                SaveGetPasswordCommand = new DelegateCommand(SaveGetPassword, CanRegister);
                // When a saved user exists, its name and password prefill the form and the
                // auto-login flag is restored.
                var item6 = Task.Run(() => SecureStorage.GetAsync("sShopCurUser"));
                if (item6.Result != null)
                {
                    sShopAppUserInfo.CurUser = JsonConvert.DeserializeObject<sShop_T_User>(item6.Result);
                    Name = sShopAppUserInfo.CurUser.Name;
                    Password = sShopAppUserInfo.CurUser.Password;
                    var item7 = SecureStorage.GetAsync("IsAutoLogin");
                    // Login stores the flag through bool?.ToString, giving "True" or "False",
                    // which bool.Parse reads back; a missing entry gives false.
                    IsAutoLogin = item7.Result != null ? bool.Parse(item7.Result) : false;
                }
            }
            catch { }
        }
        /// <summary>
        /// Both fields must be non-empty; for example Name "a" with an empty Password gives false.
        /// </summary>
        bool CanLogin()
        {
            return !String.IsNullOrEmpty(Name) && !String.IsNullOrEmpty(Password);
        }
        /// <summary>
        /// Returns the stored flag only when Name, Password and the selected shop's name are all
        /// non-empty; otherwise false.
        /// </summary>
        bool CanAutoLogin()
        {
            if (!String.IsNullOrEmpty(Name) && !String.IsNullOrEmpty(SelectedShop.Name) && !String.IsNullOrEmpty(Password))
                return IsAutoLogin.Value;
            else return false;
        }
        bool CanRegister()
        {
            return true;
        }
        /// <summary>
        /// async void so DelegateCommand can call it directly; every result is reported through
        /// Status rather than returned.
        /// </summary>
        async void Login()
        {
            try
            {
                // The role saved under sShopCurRole decides which checks apply; with no saved role
                // the login fails at once.
                var itemRole = Task.Run(() => SecureStorage.GetAsync("sShopCurRole"));
                if (itemRole.Result != null)
                {
                    // Only the Client role may continue with no shop chosen; any other role needs
                    // SelectedShop.Name filled.
                    if (!itemRole.Result.Equals("Client") && String.IsNullOrEmpty(SelectedShop.Name))
                    {
                        Status = "Phải chọn cửa hàng trước";
                        return;
                    }
                    // IsBusy covers only the store lookup.
                    IsBusy = true;
                    Item = await DataStore.GetItemAsync(Name, Password);
                    IsBusy = false;
                    if (Item != null)
                    {
                        sShopAppUserInfo.CurUser = Item;
                        sShopAppUserInfo.CurShop = SelectedShop;
                        // Saves user, shop and the auto-login flag so the constructor and
                        // LoadCommand can restore them on the next start.
                        await SecureStorage.SetAsync("sShopCurUser", JsonConvert.SerializeObject(sShopAppUserInfo.CurUser));
                        await SecureStorage.SetAsync("sShopCurShop", JsonConvert.SerializeObject(sShopAppUserInfo.CurShop));
                        await SecureStorage.SetAsync("IsAutoLogin", IsAutoLogin.ToString());
                        // Routing needs group and role to agree: the client group text with the
                        // Client role opens the client main page; a non-client group with a
                        // non-Client role opens a page picked by the exact group name; any other
                        // mix fails.
                        if (Item.UserGroup.Contains("Khách hàng") && itemRole.Result.Equals("Client"))
                        {
                            sShopAppUserInfo.CustomerName = Item.Customer;

                            // Copies the customer id and name into the shared account view model;
                            // IdCustomer must have a value here.
                            VmsShop_Client_AccountViewModel.Item.Id = Item.IdCustomer.Value;
                            VmsShop_Client_AccountViewModel.Item.Name = Item.Customer;

                            await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_Client_MainView());
                            Status = "";
                        }
                        else if (!Item.UserGroup.Contains("Khách hàng") && !itemRole.Result.Equals("Client") && Item.UserGroup.Equals("Quản trị hệ thống"))
                        {
                            // An exact match on this group name opens the shop main page.
                            await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_MainView());
                            Status = "";
                        }
                        else if (!Item.UserGroup.Contains("Khách hàng") && !itemRole.Result.Equals("Client") && Item.UserGroup.Equals("Nhân viên đặt món"))
                        {
                            // A second exact group name opens the order entry page.
                            await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_Shop_MakeSaleOrderView());
                            Status = "";
                        }
                        else
                        {
                            // Reached for a mismatch, for example a client group combined with a
                            // non-Client role.
                            Status = "Đăng nhập không thành công";
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        Status = "Đăng nhập không thành công";
                    }
                }
                else
                    Status = "Đăng nhập không thành công";
            }
            catch (Exception ex)
            {
                // Any exception clears IsBusy, and Status ends on the generic failure text.
                IsBusy = false;
                Status = ex.Message;
                Status = "Đăng nhập không thành công";
            }
        }
        /// <summary>
        /// Same flow as Login, but skipped entirely when sShopAppUserInfo.LoginState equals the
        /// text checked below.
        /// </summary>
        async void AutoLogin()
        {
            try
            {
                if (sShopAppUserInfo.LoginState != "Đã đăng xuất")
                {
                    try
                    {
                        var itemRole = Task.Run(() => SecureStorage.GetAsync("sShopCurRole"));
                        if (itemRole.Result != null)
                        {
                            if (!itemRole.Result.Equals("Client") && String.IsNullOrEmpty(SelectedShop.Name))
                            {
                                Status = "Phải chọn cửa hàng trước";
                                return;
                            }
                            IsBusy = true;
                            // When called from LoadCommand, this uses the Name and Password that
                            // the constructor restored.
                            Item = await DataStore.GetItemAsync(Name, Password);
                            IsBusy = false;
                            if (Item != null)
                            {
                                sShopAppUserInfo.CurUser = Item;
                                sShopAppUserInfo.CurShop = SelectedShop;
                                await SecureStorage.SetAsync("sShopCurUser", JsonConvert.SerializeObject(sShopAppUserInfo.CurUser));
                                await SecureStorage.SetAsync("sShopCurShop", JsonConvert.SerializeObject(sShopAppUserInfo.CurShop));
                                await SecureStorage.SetAsync("IsAutoLogin", IsAutoLogin.ToString());
                                // Same group and role routing as in Login.
                                if (Item.UserGroup.Contains("Khách hàng") && itemRole.Result.Equals("Client"))
                                {
                                    sShopAppUserInfo.CustomerName = Item.Customer;

                                    VmsShop_Client_AccountViewModel.Item.Id = Item.IdCustomer.Value;
                                    VmsShop_Client_AccountViewModel.Item.Name = Item.Customer;

                                    await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_Client_MainView());
                                    Status = "";
                                }
                                else if (!Item.UserGroup.Contains("Khách hàng") && !itemRole.Result.Equals("Client") && Item.UserGroup.Equals("Quản trị hệ thống"))
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_MainView());
                                    Status = "";
                                }
                                else if (!Item.UserGroup.Contains("Khách hàng") && !itemRole.Result.Equals("Client") && Item.UserGroup.Equals("Nhân viên đặt món"))
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_Shop_MakeSaleOrderView());
                                    Status = "";
                                }
                                else
                                {
                                    Status = "Đăng nhập không thành công";
                                }
                            }
                            else
                            {
                                IsBusy = false;
                                Status = "Đăng nhập không thành công";
                            }
                        }
                        else
                            Status = "Đăng nhập không thành công";
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        Status = ex.Message;
                        Status = "Đăng nhập không thành công";
                    }

                }
            }
            catch (Exception ex)
            {
                Status = ex.Message;
                Status = "Đăng nhập không thành công";
            }
        }
        async void GetPassword()
        {
            try
            {
                // Only pushes the password page; this view model keeps no state for it.
                await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_GetPasswordView());
            }
            catch (Exception ex)
            {

            }
        }
        async void SaveGetPassword()
        {
            try
            {
                // Builds the alert text from Phone, then pops the page once the alert is closed.
                await Application.Current.MainPage.DisplayAlert("Thông báo", "Mật khẩu được gửi đến số điện thoại " + this.Phone + " của quý khách", "Đóng");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        }
        async void Register()
        {
            try
            {
                // Command and PageTitle are set on the shared account view model before the
                // register page is pushed, so they are in place when it appears.
                VmsShop_Client_AccountViewModel.Command = "Add";
                VmsShop_Client_AccountViewModel.PageTitle = "TẠO TÀI KHOẢN";
                await Application.Current.MainPage.Navigation.PushAsync(new Views.sShop_RegisterUserView());
            }
            catch (Exception ex)
            {

            }
        }
    }
}
