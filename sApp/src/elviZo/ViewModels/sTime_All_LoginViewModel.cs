/*
 * Signs a user in as either a client or a staff member, choosing the path from the role string
 * stored in SecureStorage under "sTimeCurRole". LoadDataCommand restores the last saved account
 * and the auto-login flag, and setting IsAutoLogin to true then starts Login. Login and AutoLogin
 * query the matching login store with Name and Password, keep the result in the static
 * sTimeAppUserInfo and in SecureStorage, and push the main view for that role. Name, Password and
 * IsAutoLogin feed the can-execute checks of both DelegateCommands. Status carries progress and
 * failure text to the page.
 */
using System;
using Xamarin.Forms;
using elviZo.Azures;
using System.Windows.Input;
using elviZo.Models;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;
using elviZo.Views;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sTime_All_LoginViewModel))]

namespace elviZo.ViewModels
{
    public class sTime_All_LoginViewModel : ViewModelBase
    {
        public sTime_Client_AccountViewModel VmsTime_Client_AccountViewModel { get; set; }
        public sTime_Org_AccountViewModel VmsTime_Org_AccountViewModel { get; set; }

        /// <summary>
        /// Each read resolves through DependencyService, falling back to a new login store instance
        /// when none is registered.
        /// </summary>
        public sTime_IDataStoreForLogin<sTime_T_Student> DataStoreClient => DependencyService.Get<sTime_IDataStoreForLogin<sTime_T_Student>>() ?? new sTime_Client_LoginDataStore();
        public sTime_IDataStoreForLogin<sTime_V_Staff> DataStoreStaff => DependencyService.Get<sTime_IDataStoreForLogin<sTime_V_Staff>>() ?? new sTime_Org_LoginDataStore();

        public sTime_IDataStore<sTime_T_Staff> DataStoreStaff2 => DependencyService.Get<sTime_IDataStore<sTime_T_Staff>>() ?? new sTime_Org_StaffDataStore();

        private sTime_T_User _item;

        private string _name;
        public string Name
        {
            get => _name;
            // CanLogin and CanAutoLogin both read Name, so each change re-raises both commands'
            // can-execute notifications. The commands must already exist, which the constructor
            // arranges.
            set { if (SetProperty(ref _name, value)) { LoginCommand.RaiseCanExecuteChanged(); AutoLoginCommand.RaiseCanExecuteChanged(); } }
        }

        private string _password;
        public string Password
        {
            get => _password;
            set { if (SetProperty(ref _password, value)) { LoginCommand.RaiseCanExecuteChanged(); AutoLoginCommand.RaiseCanExecuteChanged(); } }
        }

        private string _phone;
        public string Phone
        {
            get => _phone;
            set { if (SetProperty(ref _phone, value)) RaisePropertyChanged(nameof(Phone)); }
        }

        private string _status;
        public string Status
        {
            get => _status;
            set { if (SetProperty(ref _status, value)) RaisePropertyChanged(nameof(Status)); }
        }

        private bool? _isAutoLogin = false;
        public bool? IsAutoLogin
        {
            get => _isAutoLogin;
            set
            {
                if (SetProperty(ref _isAutoLogin, value))
                {
                    RaisePropertyChanged(nameof(IsAutoLogin));
                    AutoLoginCommand.RaiseCanExecuteChanged();
                    // A login starts only when the value changes to true. Status also acts as a
                    // guard: while it holds the in-progress text, no second login starts. Login is
                    // async void, so the setter returns before the sign-in finishes. This path
                    // calls Login, not AutoLogin, so the logged-out LoginState check does not
                    // apply here.
                    if (Status != "Đang đăng nhập" && _isAutoLogin == true)
                    {
                        Status = "Đang đăng nhập";
                        Login();
                    }
                }
            }
        }

        private sTime_T_Student _clientItem;
        public sTime_T_Student ClientItem
        {
            get => _clientItem;
            set
            {
                if (SetProperty(ref _clientItem, value))
                    RaisePropertyChanged(nameof(ClientItem));
            }
        }

        private sTime_V_Staff _staffItem;
        public sTime_V_Staff StaffItem
        {
            get => _staffItem;
            set
            {
                if (SetProperty(ref _staffItem, value))
                    RaisePropertyChanged(nameof(StaffItem));
            }
        }

        private sTime_T_Org _selectedOrg;
        public sTime_T_Org SelectedOrg
        {
            get => _selectedOrg;
            set
            {
                if (SetProperty(ref _selectedOrg, value))
                    RaisePropertyChanged(nameof(SelectedOrg));
            }
        }

        /// <summary>
        /// Resolves the two account view models and wires each DelegateCommand to its execute and
        /// can-execute methods. Any exception during this setup is discarded.
        /// </summary>
        public sTime_All_LoginViewModel()
        {
            try
            {
                VmsTime_Client_AccountViewModel = DependencyService.Get<sTime_Client_AccountViewModel>();
                VmsTime_Org_AccountViewModel = DependencyService.Get<sTime_Org_AccountViewModel>();

                LoginCommand = new DelegateCommand(Login, CanLogin);
                AutoLoginCommand = new DelegateCommand(AutoLogin, CanAutoLogin);
            }
            catch { }
        }

        public DelegateCommand LoginCommand { get; }
        public DelegateCommand AutoLoginCommand { get; }

        private bool CanLogin()
        {
            return !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Password);
        }
        /// <summary>
        /// Both fields must be non-empty and IsAutoLogin must be true. Casting a null IsAutoLogin
        /// throws InvalidOperationException; within this class the field starts false and is only
        /// ever assigned a plain bool.
        /// </summary>
        private bool CanAutoLogin()
        {
            if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Password))
            {
                return (bool)IsAutoLogin;
            }
            else return false;
        }

        async void Login()
        {
            try
            {
                // Any role other than exactly "Client" (case-sensitive) takes the staff path. A
                // missing role reports failure without any lookup.
                string curRole = await Task.Run(() => SecureStorage.GetAsync("sTimeCurRole"));
                if (curRole != null)
                {
                    if (!curRole.Equals("Client"))
                    {
                        IsBusy = true;
                        // LoadDataCommand fills Name from the saved staff Tag, so a restored login
                        // passes that Tag here as the name.
                        StaffItem = await DataStoreStaff.GetItemAsync(Name, Password);
                        IsBusy = false;

                        if (StaffItem != null)
                        {
                            sTimeAppUserInfo.CurStaff = StaffItem;

                            VmsTime_Org_AccountViewModel.ClassTeacher = StaffItem;

                            // Saves the signed-in staff as JSON and the auto-login flag as text.
                            // bool?.ToString gives "True" or "False" (empty when null).
                            // LoadDataCommand reads it back with Boolean.Parse, so "True" restores
                            // IsAutoLogin to true.
                            await SecureStorage.SetAsync("sTimeCurOrg", JsonConvert.SerializeObject(sTimeAppUserInfo.CurStaff));
                            await SecureStorage.SetAsync("IsAutoLogin", IsAutoLogin.ToString());

                            // A StaffKind of exactly "CN" opens the class-teacher main view, and
                            // any other non-empty kind opens the general org view. An empty or
                            // null kind also opens the org view but leaves Status unchanged.
                            if (!string.IsNullOrEmpty(StaffItem.StaffKind))
                            {
                                if (StaffItem.StaffKind.Equals("CN"))
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainClassTeacherView());
                                }
                                else
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainView());
                                }
                                Status = ""; // Qua trang khác thì để stautus rỗng
                            }
                            else
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainView());
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            Status = "Đăng nhập không thành công";
                        }
                    }
                    else
                    {
                        // The client path mirrors the staff one, but it stores the client under
                        // "sTimeCurClient" and opens the client main view.
                        IsBusy = true;
                        ClientItem = await DataStoreClient.GetItemAsync(Name, Password);
                        IsBusy = false;

                        if (ClientItem != null)
                        {
                            sTimeAppUserInfo.CurClient = ClientItem;

                            await SecureStorage.SetAsync("sTimeCurClient", JsonConvert.SerializeObject(sTimeAppUserInfo.CurClient));
                            await SecureStorage.SetAsync("IsAutoLogin", IsAutoLogin.ToString());
                            await Application.Current.MainPage.Navigation.PushAsync(new sTime_Client_MainView());
                            Status = ""; // Qua trang khác thì để stautus rỗng
                        }
                        else
                        {
                            IsBusy = false;
                            Status = "Đăng nhập không thành công";
                        }
                    }
                }
                else
                {
                    Status = "Đăng nhập không thành công";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed SecureStorage or navigation call, clears
                // IsBusy and leaves the generic failure text in Status.
                IsBusy = false;
                Status = ex.Message;
                Status = "Đăng nhập không thành công";
            }
        }

        /// <summary>
        /// Performs the same sign-in as Login and is run by AutoLoginCommand. It is skipped
        /// entirely when sTimeAppUserInfo.LoginState equals the logged-out text, so a user who
        /// signed out is not signed back in automatically.
        /// </summary>
        async void AutoLogin()
        {
            try
            {
                if (sTimeAppUserInfo.LoginState != "Đã đăng xuất")
                {
                    string curRole = await Task.Run(() => SecureStorage.GetAsync("sTimeCurRole"));
                    if (curRole != null)
                    {
                        if (!curRole.Equals("Client"))
                        {
                            IsBusy = true;
                            StaffItem = await DataStoreStaff.GetItemAsync(Name, Password);
                            IsBusy = false;
                            if (StaffItem != null)
                            {
                                sTimeAppUserInfo.CurStaff = StaffItem;

                                VmsTime_Org_AccountViewModel.ClassTeacher = StaffItem;

                                await SecureStorage.SetAsync("sTimeCurOrg", JsonConvert.SerializeObject(sTimeAppUserInfo.CurStaff));
                                await SecureStorage.SetAsync("IsAutoLogin", IsAutoLogin.ToString());

                                // Putting the literal first means a null StaffKind does not throw.
                                // Null or any value other than "CN" opens the org main view.
                                if ("CN".Equals(StaffItem.StaffKind))
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainClassTeacherView());
                                }
                                else
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainView());
                                }
                                Status = ""; // Qua trang khác thì để stautus rỗng
                            }
                            else
                            {
                                IsBusy = false;
                                Status = "Đăng nhập không thành công";
                            }
                        }
                        else
                        {
                            IsBusy = true;
                            ClientItem = await DataStoreClient.GetItemAsync(Name, Password);
                            IsBusy = false;
                            if (ClientItem != null)
                            {
                                sTimeAppUserInfo.CurClient = ClientItem;

                                await SecureStorage.SetAsync("sTimeCurClient", JsonConvert.SerializeObject(sTimeAppUserInfo.CurClient));
                                await SecureStorage.SetAsync("IsAutoLogin", IsAutoLogin.ToString());
                                await Application.Current.MainPage.Navigation.PushAsync(new sTime_Client_MainView());
                                Status = ""; // Qua trang khác thì để stautus rỗng
                            }
                            else
                            {
                                IsBusy = false;
                                Status = "Đăng nhập không thành công";
                            }
                        }
                    }
                    else
                    {
                        Status = "Đăng nhập không thành công";
                    }
                }
            }

            catch (Exception ex)
            {
                IsBusy = false;
                Status = ex.Message;
                Status = "Đăng nhập không thành công";
            }
        }


        public ICommand GetPasswordCommand => new Command(async (e) =>
        {
            await Application.Current.MainPage.DisplayAlert("Thông báo", "Mật khẩu được gửi đến số điện thoại của sinh viên học sinh", "Đóng");
        });

        /// <summary>
        /// Sets the account view model's Command to "Add" and its page title before pushing the
        /// register view, so both values are in place when that view is created.
        /// </summary>
        public ICommand RegisterCommand => new Command(async (e) =>
        {
            VmsTime_Client_AccountViewModel.Command = "Add";
            VmsTime_Client_AccountViewModel.PageTitle = "TẠO TÀI KHOẢN";
            await Application.Current.MainPage.Navigation.PushAsync(new sTime_RegisterUserView());
        });

        /// <summary>
        /// Restores the last account for the saved role. Nothing happens when the role or the saved
        /// JSON is missing.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            string curRole = await Task.Run(() => SecureStorage.GetAsync("sTimeCurRole"));
            if (curRole != null)
            {
                if (curRole.Equals("Client"))
                {
                    // Lấy Client hiện có => sTimeAppUserInfo.CurClient
                    string CurClientJson = await Task.Run(() => SecureStorage.GetAsync("sTimeCurClient"));
                    if (CurClientJson != null)
                    {
                        sTimeAppUserInfo.CurClient = JsonConvert.DeserializeObject<sTime_T_Student>(CurClientJson);
                        // Name and Password are assigned before IsAutoLogin because a true flag
                        // triggers Login from the setter, and Login must see the restored
                        // credentials.
                        Name = sTimeAppUserInfo.CurClient.UserName;
                        Password = sTimeAppUserInfo.CurClient.Password;
                        string result = await Task.Run(() => SecureStorage.GetAsync("IsAutoLogin"));
                        // A missing entry yields false. A stored "True" yields true, which starts
                        // Login.
                        IsAutoLogin = (result != null && Boolean.Parse(result));
                    }
                }
                else
                {
                    // Lấy Staff hiện có => sTimeAppUserInfo.CurStaff
                    string CurClassTeacherJson = await Task.Run(() => SecureStorage.GetAsync("sTimeCurOrg"));
                    if (CurClassTeacherJson != null)
                    {
                        sTimeAppUserInfo.CurStaff = JsonConvert.DeserializeObject<sTime_V_Staff>(CurClassTeacherJson);
                        // For staff, the login name comes from the saved Tag.
                        Name = sTimeAppUserInfo.CurStaff.Tag;
                        Password = sTimeAppUserInfo.CurStaff.Password;

                        string result = await Task.Run(() => SecureStorage.GetAsync("IsAutoLogin"));
                        IsAutoLogin = (result != null && Boolean.Parse(result));
                    }
                }
            }
        });
    }
}
