/*
 * Drives the startup screen. It restores the last signed-in parent or staff member from
 * SecureStorage, can sign them in again without the login form, and sends new users to the
 * matching login page. The constructor reads the stored role, the serialized user and the
 * IsAutoLogin flag synchronously and fills Name, Password and IsAutoLogin; GotoTargetCommand then
 * calls AutoLogin only when IsAutoLogin is true. GotoClientCommand or GotoShopCommand stores the
 * chosen role under "sTimeCurRole", and any value other than "Client" is treated as staff. The
 * signed-in user is shared through the static sTimeAppUserInfo and with the account view models
 * fetched from DependencyService.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sTime_All_StartupViewModel))]


namespace elviZo.ViewModels
{
    public class sTime_All_StartupViewModel : ViewModelBase
    {

        /// <summary>
        /// Filled in the constructor from DependencyService, which by default returns one global
        /// instance per type, so these are the same objects other callers get. AutoLogin relies on
        /// VmsTime_Org_AccountViewModel being set.
        /// </summary>
        public sTime_Client_AccountViewModel VmsTime_Client_AccountViewModel { get; set; }
        public sTime_Org_AccountViewModel VmsTime_Org_AccountViewModel { get; set; }
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        private sTime_T_Student _clientItem;
        private sTime_V_Staff _staffItem;
        private string _status;
        private string _name;
        private string _password;
        private bool? _isAutoLogin;


        /// <summary>
        /// DependencyService.Get returns null when no implementation is registered, so each read
        /// then falls back to a new data store instance.
        /// </summary>
        public sTime_IDataStoreForLogin<sTime_T_Student> DataStoreClient => DependencyService.Get<sTime_IDataStoreForLogin<sTime_T_Student>>() ?? new sTime_Client_LoginDataStore();
        public sTime_IDataStoreForLogin<sTime_V_Staff> DataStoreStaff => DependencyService.Get<sTime_IDataStoreForLogin<sTime_V_Staff>>() ?? new sTime_Org_LoginDataStore();
        public sTime_IDataStore<sTime_T_Staff> DataStoreStaff2 => DependencyService.Get<sTime_IDataStore<sTime_T_Staff>>() ?? new sTime_Org_StaffDataStore();


        public string Name
        {
            get { return this._name; }
            set
            {
                if (SetProperty(ref this._name, value))
                    RaisePropertyChanged("Name");
            }
        }
        public string Password
        {
            get { return this._password; }
            set
            {
                if (SetProperty(ref this._password, value))
                    RaisePropertyChanged("Password");
            }
        }

        public sTime_T_Student ClientItem
        {
            get => _clientItem;
            set
            {
                if (SetProperty(ref this._clientItem, value))
                    RaisePropertyChanged("ClientItem");
            }
        }
        public sTime_V_Staff StaffItem
        {
            get => _staffItem;
            set
            {
                if (SetProperty(ref this._staffItem, value))
                    RaisePropertyChanged("StaffItem");
            }
        }
        public string Status
        {
            get { return this._status; }
            set
            {
                if (SetProperty(ref this._status, value))
                    RaisePropertyChanged("Status");
            }
        }
        public bool? IsAutoLogin
        {
            get => this._isAutoLogin;
            set
            {
                if (SetProperty(ref this._isAutoLogin, value))
                    RaisePropertyChanged("IsAutoLogin");
            }
        }
        /// <summary>
        /// Signs the stored user in again. It goes on only when the stored "IsAutoLogin" string
        /// parses as true, then branches on the stored role: staff roles deserialize "sTimeCurOrg"
        /// and the "Client" role deserializes "sTimeCurClient". A stored JSON null yields a null
        /// item and puts the failure message in Status. Each read uses Task.Run(...).Result, so it
        /// blocks until SecureStorage answers. Any exception ends in the catch, which sets the
        /// failure message.
        /// </summary>
        private async Task<bool> AutoLogin()
        {
            try
            {
                var isAutoLogin = Task.Run(() =>
                SecureStorage.GetAsync("IsAutoLogin")
                ); ;

                // Null means the key was never written. bool.Parse accepts "True" or "False" in
                // any letter case, which is what IsAutoLogin.ToString() writes for a non-null
                // value.
                if (isAutoLogin.Result != null && bool.Parse(isAutoLogin.Result))
                {
                    var sTimeCurRole = Task.Run(() =>
                   SecureStorage.GetAsync("sTimeCurRole")
                   ); ;


                    if (sTimeCurRole.Result != null)
                    {
                        // Only the exact string "Client" takes the parent branch; "Org" or any
                        // other stored role goes to the staff branch.
                        if (!sTimeCurRole.Result.Equals("Client"))
                        {
                            var sTimeStaff = Task.Run(() =>
                            SecureStorage.GetAsync("sTimeCurOrg")
                            ); ;
                            sTimeAppUserInfo.CurStaff = JsonConvert.DeserializeObject<sTime_V_Staff>(sTimeStaff.Result);
                            StaffItem = sTimeAppUserInfo.CurStaff;
                            if (StaffItem != null)
                            {
                                // Gives the restored staff member to the Org account view model,
                                // then writes the staff JSON and the flag back so the next start
                                // finds them.
                                VmsTime_Org_AccountViewModel.ClassTeacher = sTimeAppUserInfo.CurStaff;
                                await SecureStorage.SetAsync("sTimeCurOrg", JsonConvert.SerializeObject(sTimeAppUserInfo.CurStaff));
                                await SecureStorage.SetAsync("IsAutoLogin", this.IsAutoLogin.ToString());

                                // StaffKind "CN" selects the class-teacher main view; every other
                                // kind, including an empty one, gets the general organisation main
                                // view. A null StaffKind throws here and lands in the catch.
                                if (sTimeAppUserInfo.CurStaff.StaffKind.Equals("CN"))
                                {
                                    await App.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainClassTeacherView());
                                }
                                else
                                {
                                    await App.Current.MainPage.Navigation.PushAsync(new sTime_Org_MainView());
                                }

                                this.Status = "";
                            }
                            else
                            {

                                IsBusy = false;
                                this.Status = "Đăng nhập không thành công";
                                return false;
                            }
                        }
                        else
                        {
                            IsBusy = true;
                            var sTimeClient = Task.Run(() =>
                            SecureStorage.GetAsync("sTimeCurClient")
                            ); ;
                            // JsonConvert throws on a null string, and the outer catch turns that
                            // into the failure message; a stored "null" instead reaches the else
                            // branch below.
                            sTimeAppUserInfo.CurClient = JsonConvert.DeserializeObject<sTime_T_Student>(sTimeClient.Result);
                            ClientItem = sTimeAppUserInfo.CurClient;
                            if (ClientItem != null)
                            {
                                await SecureStorage.SetAsync("sTimeCurClient", JsonConvert.SerializeObject(sTimeAppUserInfo.CurClient));
                                await SecureStorage.SetAsync("IsAutoLogin", this.IsAutoLogin.ToString());
                                await App.Current.MainPage.Navigation.PushAsync(new sTime_Client_MainView());
                                this.Status = "";
                                return false;
                            }
                            else
                            {
                                IsBusy = false;
                                this.Status = "Đăng nhập không thành công";
                                return false;
                            }
                        }
                    }
                    else
                    {
                        this.Status = "Đăng nhập không thành công";
                        return false;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.Status = ex.Message;
                this.Status = "Đăng nhập không thành công";
                return false;

            }
        }

        /// <summary>
        /// Prefills the login fields from the last stored user. Both branches take Password from
        /// sTimeAppUserInfo.CurUser, not from storage. If CurUser is not set, the
        /// NullReferenceException is swallowed by the empty catch after Name is already filled, and
        /// IsAutoLogin stays null.
        /// </summary>
        public sTime_All_StartupViewModel()
        {
            try
            {
                this.VmsTime_Client_AccountViewModel = DependencyService.Get<sTime_Client_AccountViewModel>();
                this.VmsTime_Org_AccountViewModel = DependencyService.Get<sTime_Org_AccountViewModel>();
                this.VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();


                // Task.Run plus .Result makes each SecureStorage read synchronous inside the
                // constructor. A null role means no role was ever chosen, and all fields stay
                // empty.
                var sTimeCurRole = Task.Run(() =>
                      SecureStorage.GetAsync("sTimeCurRole")
                      );

                if (sTimeCurRole.Result != null)
                {

                    if (sTimeCurRole.Result.Equals("Client"))
                    {
                        var sTimeClient = Task.Run(() =>
                         SecureStorage.GetAsync("sTimeCurClient")
                         );

                        if (sTimeClient.Result != null)
                        {
                            sTimeAppUserInfo.CurClient = JsonConvert.DeserializeObject<sTime_T_Student>(sTimeClient.Result);
                            this.Name = sTimeAppUserInfo.CurClient.UserName;
                            this.Password = sTimeAppUserInfo.CurUser.Password;
                            var isAutoLogin = SecureStorage.GetAsync("IsAutoLogin");
                            // A missing flag counts as false; a string that is not a boolean makes
                            // bool.Parse throw into the catch.
                            this.IsAutoLogin = isAutoLogin.Result != null && bool.Parse(isAutoLogin.Result);
                        }

                    }
                    else
                    {
                        var sTimeStaff = Task.Run(() =>
                          SecureStorage.GetAsync("sTimeCurOrg")
                          );

                        if (sTimeStaff.Result != null)
                        {
                            sTimeAppUserInfo.CurStaff = JsonConvert.DeserializeObject<sTime_V_Staff>(sTimeStaff.Result);
                            // Staff use Tag as the displayed user name, while parents use
                            // UserName.
                            this.Name = sTimeAppUserInfo.CurStaff.Tag;
                            this.Password = sTimeAppUserInfo.CurUser.Password;
                            var isAutoLogin = SecureStorage.GetAsync("IsAutoLogin");
                            this.IsAutoLogin = isAutoLogin.Result != null && bool.Parse(isAutoLogin.Result);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Runs AutoLogin only when IsAutoLogin is exactly true; false and null do nothing. Its
        /// result is ignored and exceptions are swallowed.
        /// </summary>
        public ICommand GotoTargetCommand
        {
            get
            {
                return new Command(async e =>
                {

                    try
                    {
                        if (IsAutoLogin == true)
                        {
                            await AutoLogin();
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                });



            }
        }

        /// <summary>
        /// Stores the "Client" role before pushing the parent login page, so the constructor and
        /// AutoLogin take the parent branch next time. The in-memory CurRole is set only after the
        /// push completes.
        /// </summary>
        public ICommand GotoClientCommand
        {
            get
            {
                return new Command(async e =>
                {

                    try
                    {
                        await SecureStorage.SetAsync("sTimeCurRole", "Client");
                        await App.Current.MainPage.Navigation.PushAsync(new sTime_Client_LoginView());
                        sTimeAppUserInfo.CurRole = "Client";
                    }
                    catch (Exception ex)
                    {

                    }

                });



            }
        }
        /// <summary>
        /// Does what GotoClientCommand does, for staff: it stores "Org", which every role check
        /// here treats as not client.
        /// </summary>
        public ICommand GotoShopCommand
        {
            get
            {
                return new Command(async e =>
                {

                    try
                    {
                        await SecureStorage.SetAsync("sTimeCurRole", "Org");
                        await App.Current.MainPage.Navigation.PushAsync(new sTime_Org_LoginView());
                        sTimeAppUserInfo.CurRole = "Org";
                    }
                    catch (Exception ex)
                    {

                    }

                });
            }
        }
    }
}
