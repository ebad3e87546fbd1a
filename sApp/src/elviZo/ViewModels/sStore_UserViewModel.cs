/*
 * Drives a user login and user edit screen against an sStore_T_User data store. LoginCommand reads
 * the device id from SecureStorage and looks the user up by device id, Name and Password. On a
 * match it opens the main view and records the user in sStoreAppUserInfo.CurUser, SelectedItem and
 * the shared extra view model. SaveUserCommand adds or updates SelectedItem depending on
 * PageTitle, then pops the page. IsBusy keeps LoginCommand from running twice at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sStore_UserViewModel))]

namespace elviZo.ViewModels
{
    public class sStore_UserViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;
        public sStore_ExtraViewModel VmsStore_ExtraViewModel { get; set; }

        public sStore_UserViewModel()
        {
            SelectedItem = new sStore_T_User();
            Items = new ObservableCollection<sStore_T_User>();

            _toastService = DependencyService.Get<IToastService>();
            VmsStore_ExtraViewModel = DependencyService.Get<sStore_ExtraViewModel>();
        }

        /// <summary>
        /// Looked up on each read. When DependencyService has no registration, a fresh
        /// sStore_T_UserDataStore is built every time.
        /// </summary>
        public sStore_IDataStore<sStore_T_User> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_User>>() ?? new sStore_T_UserDataStore();

        private string _name;

        private string _password;


        private string _pageTitle;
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

        private string _loginStatus;
        public string LoginStatus
        {
            get => _loginStatus;
            set
            {
                if (SetProperty(ref _loginStatus, value))
                    RaisePropertyChanged(nameof(LoginStatus));
            }
        }



        private sStore_T_User _selectedItem;
        public sStore_T_User SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        private ObservableCollection<sStore_T_User> _items;
        public ObservableCollection<sStore_T_User> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public ICommand GetPasswordCommand => new Command(async (e) =>
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Thông báo", "Mật khẩu được gửi đến số điện thoại", "Đóng");
        });

        public ICommand RegisterCommand => new Command(async (e) =>
        {

        });


        public ICommand LoginCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Task.Run unwraps the returned Task<string>, so deviceId is the stored string, or
                // null when no "DeviceId" entry exists. That value goes to the store lookup
                // unchanged.
                var deviceId = await Task.Run(() => SecureStorage.GetAsync("DeviceId"));
                var item = await DataStore.GetItemAsync(deviceId, Name, Password);
                // A null result sets no message: the command just ends with LoginStatus unchanged.
                // Only an exception sets the failure text.
                if (item != null)
                {
                    // The main view is constructed and pushed before CurUser, SelectedItem and the
                    // extra view model's User are assigned. Code that runs during that
                    // construction therefore still sees the previous user.
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sStore_MainView());
                    sStoreAppUserInfo.CurUser = item;

                    SelectedItem = item;
                    VmsStore_ExtraViewModel.User = item;
                }
            }
            catch
            {
                LoginStatus = "Đăng nhập không thành công";
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand LoadDataCommand => new Command(async (e) =>
        {
   
        });


        public ICommand SaveUserCommand => new Command(async (e) =>
        {
            try
            {
                // The mode depends only on PageTitle matching the exact add-user title. Any other
                // title, including null, updates SelectedItem instead, so callers must set
                // PageTitle before this page is used.
                if (PageTitle == "Thêm người dùng")
                {
                    await DataStore.AddItemAsync(SelectedItem);
                }

                else
                {
                    await DataStore.UpdateItemAsync(SelectedItem);
                }

                // Only reached when the save did not throw; on failure the page stays open and
                // the user is told the save failed.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

            }
            catch (Exception)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Lỗi", "Lưu người dùng không thành công.", "Đồng ý");
            }
        });

        public ICommand CloseCommand => new Command((e) =>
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
