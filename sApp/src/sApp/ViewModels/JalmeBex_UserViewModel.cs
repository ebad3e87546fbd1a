/*
 * Drives login, store selection and user maintenance for a Xamarin.Forms app by filling the static
 * JalmeBexAppUserInfo from data stores and SecureStorage, then pushing the main screen that fits
 * the user's role. Store choice comes from a QR scan (ChooseStoreCommand), which saves the shop as
 * JSON under "CurShop". InitLoginCommand reads that shop back on a later start and, when
 * "IsAutoLogin" is stored as true, signs in again with the credentials saved under "CurUser".
 * LoginCommand and AutoLoginCommand look up a user by a key built from the stored "DeviceId" and
 * the current store Id. The user list, add, edit, save and delete commands share SelectedItem,
 * Items and PageTitle, so they are meant to be called in that order from the bound views.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;

using System.Threading.Tasks;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_UserViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// The assembly attribute above registers this class with DependencyService, whose Get returns
    /// one global instance by default, so views that resolve it share its SelectedItem,
    /// SelectedStore and Items.
    /// </summary>
    public class JalmeBex_UserViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Shows the short duplicate-name message in SaveUserCommand.
        /// </summary>
        readonly IToastService _toastService;
        readonly IFirebaseService _firebaseService;
        /// <summary>
        /// Backing list for Items, filled by LoadDataCommand with the current store's users only.
        /// </summary>
        ObservableCollection<JalmeBex_T_User> _items;

        string _name;
        string _password;

        string _pageTitle;
        JalmeBex_T_User _selectedItem;
        string _loginStatus;
        JalmeBex_T_SystemInfo _systemInfo;
        JalmeBex_T_Shop _selectedStore;
        /// <summary>
        /// Set to false while a scan starts and to true once the scan handler is attached.
        /// </summary>
        bool _isChooseStore;
        /// <summary>
        /// Raw text of the last scanned code, later parsed as a Guid shop Id.
        /// </summary>
        string _idstore;
        JalmeBex_T_User _item;
        bool _isautologin;
        #endregion
        /// <summary>
        /// Builds the view model and resolves the services it uses from DependencyService.
        /// </summary>
        public JalmeBex_UserViewModel()
        {
            // Empty default objects keep bindings and member access such as SelectedStore.Id from
            // starting on null before any data is loaded.
            SelectedItem = new JalmeBex_T_User();
            SelectedStore = new JalmeBex_T_Shop();
            Items = new ObservableCollection<JalmeBex_T_User>();
            SystemInfo = new JalmeBex_T_SystemInfo();
            
            _toastService = DependencyService.Get<IToastService>();
            _firebaseService = DependencyService.Get<IFirebaseService>();
            // The shared extra view model receives the signed-in user in every login path.
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
        }
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        #region Data Store
        /// <summary>
        /// Each property resolves its store on every access; when none is registered, a new
        /// concrete store is built for that one access.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_User> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_User>>() ?? new JalmeBex_UserDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Shop> DataStoreShop => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Shop>>() ?? new JalmeBex_ShopDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind> DataStoreProductMaterialOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind>>() ?? new JalmeBex_ProductMaterialOnKindDataStore();
        #endregion
        #region Properties
        /// <summary>
        /// Like the other properties here, it raises an extra change notification only when
        /// SetProperty reports that the value actually changed.
        /// </summary>
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
        /// <summary>
        /// Holds the scanned text, not a parsed Guid; ChooseStoreCommand parses it after assigning
        /// it.
        /// </summary>
        public string IdStore
        {
            get => _idstore;
            set
            {
                if (SetProperty(ref _idstore, value))
                {
                    RaisePropertyChanged(nameof(IdStore));
                }
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value))
                {
                    RaisePropertyChanged(nameof(Password));
                }
            }
        }
        /// <summary>
        /// Read from and written back to SecureStorage as the text of a bool under "IsAutoLogin".
        /// </summary>
        public bool IsAutoLogin
        {
            get => _isautologin;
            set
            {
                if (SetProperty(ref _isautologin, value))
                {
                    RaisePropertyChanged(nameof(IsAutoLogin));
                }
            }
        }
        public string LoginStatus
        {
            get => _loginStatus;
            set
            {
                if (SetProperty(ref _loginStatus, value))
                {
                    RaisePropertyChanged(nameof(LoginStatus));
                }
            }
        }
        /// <summary>
        /// Shows whether a store scan has been started; it is set to true before the scan result
        /// arrives.
        /// </summary>
        public bool IsChooseStore
        {
            get => _isChooseStore;
            set
            {
                if (SetProperty(ref _isChooseStore, value))
                {
                    RaisePropertyChanged(nameof(IsChooseStore));
                }
            }
        }
        /// <summary>
        /// The user being shown, edited, saved or deleted; AddCommand replaces it with a blank
        /// user, and each successful login sets it.
        /// </summary>
        public JalmeBex_T_User SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }
        /// <summary>
        /// Store picked by scan or restored from "CurShop"; LoginCommand and AutoLoginCommand
        /// refuse to go on while its Id is the default value.
        /// </summary>
        public JalmeBex_T_Shop SelectedStore
        {
            get => _selectedStore;
            set
            {
                if (SetProperty(ref _selectedStore, value))
                {
                    RaisePropertyChanged(nameof(SelectedStore));
                }
            }
        }
        /// <summary>
        /// Replaced as a whole by LoadDataCommand after sorting, so views bound to Items get a new
        /// collection instance.
        /// </summary>
        public ObservableCollection<JalmeBex_T_User> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }
        public JalmeBex_T_SystemInfo SystemInfo
        {
            get => _systemInfo;
            set
            {
                if (SetProperty(ref _systemInfo, value))
                {
                    RaisePropertyChanged(nameof(SystemInfo));
                }
            }
        }
        #endregion
        #region Command
        /// <summary>
        /// Restores the previous session at start-up: first the saved shop, then the auto-login
        /// flag, then product catalogs, then a fresh login with the saved user. Each get builds a
        /// new Command.
        /// </summary>
        public ICommand InitLoginCommand
        {
            get => new Command(async e =>
            {
                try
                {
                    // The IsBusy guard drops calls made while another command is running; the
                    // finally block clears it on every exit path.
                    if (IsBusy) return;
                    // After an explicit logout, neither the stored shop nor the stored user is
                    // restored.
                    if (JalmeBexAppUserInfo.IsLogout) return;
                    IsBusy = true;
                    
                    #region Lựa chọn cơ sở đang đăng nhập trước đó
                    // A missing "CurShop" entry yields null, so the store step is skipped on a
                    // first start.
                    string jsonCurShop = await Task.Run(() => SecureStorage.GetAsync("CurShop"));
                    if (jsonCurShop != null)
                    {
                        // The deserialized shop becomes the current store at once. Its Id is then
                        // used to fetch the stored record, whose Code, Name, Address and Phone
                        // fill the shared store fields.
                        JalmeBex_T_Shop curShop = await Task.Run(()=>JsonConvert.DeserializeObject<JalmeBex_T_Shop>(jsonCurShop));
                        JalmeBexAppUserInfo.CurStore =  SelectedStore = curShop;
                        var shop = await DataStoreShop.GetItemAsync(SelectedStore.Id);
                        
                        JalmeBexAppUserInfo.Business = shop.Code;
                        JalmeBexAppUserInfo.StoreName = shop.Name;
                        JalmeBexAppUserInfo.StoreAddress = shop.Address;
                        JalmeBexAppUserInfo.StorePhone = shop.Phone;
                        JalmeBexAppUserInfo.IsSpecificCustomer = true;
                    }
                    #endregion
                    #region Tự động đăng nhập
                    string isAutoLogin = await Task.Run(() => SecureStorage.GetAsync("IsAutoLogin"));
                    if (isAutoLogin != null)
                    {
                        bool result = false;
                        // If the stored text does not parse, result stays false and auto-login is
                        // off; for example, "True" gives true and "yes" gives false.
                        bool.TryParse(isAutoLogin, out result);
                        IsAutoLogin = result;
                    }
                    // Loads the product kind, part and material lists on the main thread without
                    // awaiting them, so the login below can run before they finish; any failure
                    // there is swallowed.
                    Device.BeginInvokeOnMainThread(async () =>
                      {
                          try
                          {
                              // Each product kind is added under its Code.
                              var prdKind = await DataStoreProductKind.GetItemsAsync();
                              foreach (var item in prdKind)
                                  JalmeBexAppUserInfo.ProductKind.Add(item.Code, item);

                              var ppk = await DataStoreProductPartOnKind.GetItemsAsync();
                              JalmeBexAppUserInfo.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(ppk);

                              var mpk = await DataStoreProductMaterialOnKind.GetItemsAsync();
                              JalmeBexAppUserInfo.ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(mpk);
                          }
                          catch { }
                      });
                    // Only with auto-login on is the user saved under "CurUser" used to sign in
                    // again.
                    if (IsAutoLogin)
                    {
                      
                        #region Nếu bật chế độ đăng nhập tự động
                        // Without a saved user nothing more happens and the login page stays open.
                        string curUserJson = await Task.Run(() => SecureStorage.GetAsync("CurUser"));
                        if (curUserJson != null)
                        {
                            JalmeBex_T_User cu = await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(curUserJson));
                            // The stored copy becomes the current user before the store is
                            // checked, so CurUser and SelectedItem hold it even if the check below
                            // returns null.
                            JalmeBex_T_User curUser = SelectedItem = cu;
                            JalmeBexAppUserInfo.CurUser = curUser;

                            #region Nhập mặc định user
                            // Copying the stored credentials into Name and Password also fills the
                            // login fields in the bound view.
                            Name = cu.Name;
                            Password = cu.Password;
                            #endregion
                            ///Nếu lấy user từ local động ra lỗi- thì ko login được
                            #region Nếu chế độ auto login được bật lên thì tự động truy xuất csdl để thồn thing user
                            var deviceIdentifier = await Task.Run(()=>SecureStorage.GetAsync("DeviceId"));

                            // The lookup key is "Phone:" plus the stored DeviceId plus ":" plus
                            // the current store Id; for example, DeviceId d1 and store Id g give
                            // "Phone:d1:g", matched together with Name and Password.
                            curUser = await DataStore.GetItemAsync(
                                $"Phone:{deviceIdentifier.ToString()}:{JalmeBexAppUserInfo.CurStore.Id.ToString()}", Name, Password);
                           
                            #endregion

                            var user = curUser;

                            // A null result leaves the user on the login page with no message.
                            if (user != null)
                            {
                                JalmeBexAppUserInfo.CurUser = user;
                                SelectedItem = user;
                                VmJalmeBex_ExtraViewModel.User = user;
                                JalmeBexAppUserInfo.IsLogout = false;
                                await Task.Run(()=>SecureStorage.SetAsync("CurRole", "Org"));
                                // Writes back the JSON that was read, not a serialization of the
                                // user just returned.
                                await Task.Run(() => SecureStorage.SetAsync("CurUser", curUserJson));
                                await Task.Run(() => SecureStorage.SetAsync("IsAutoLogin", $"{IsAutoLogin}"));
                                // Routing: IsAdmin or group "Quản lý" opens JalmeBex_MainView;
                                // "Bán hàng", "Phục vụ", "Pha chế" and "Thu ngân" open
                                // JalmeBex_MainOrderView; any other group opens nothing.
                                if (user.IsAdmin == true)
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainView());

                                }
                                else if (user.UserGroup == "Quản lý")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainView());

                                }
                                else if (user.UserGroup == "Bán hàng")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                                }
                                else if (user.UserGroup == "Phục vụ")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                                }
                                else if (user.UserGroup== "Pha chế")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                                }
                                else if (user.UserGroup == "Thu ngân")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                catch
                {

                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Reloads Items with the users of the current store, sorted by name.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get => new Command(async e =>
          {
              try
              {
                  if (IsBusy)
                      return;

                  // IsBusy is cleared right after the fetch, before filtering, so another command
                  // can start while the list is still being rebuilt.
                  IsBusy = true;
                  Items.Clear();
                  var lstUser = await DataStore.GetItemsAsync();
                  IsBusy = false;
                  foreach (var item in lstUser)
                  {
                      // Keeps only users whose IdShop equals the current store Id; users with no
                      // IdShop are dropped.
                      if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                          continue;

                      // Resets selection marks so every user starts unchosen, with a blank
                      // checkbox icon, a white colour and extra details hidden.
                      item.ChosenCaption = IconFont.CheckboxBlankOutline;
                      item.ChosenColor = "White";
                      item.IsDisplayExtra = false;
                      Items.Add(item);
                  }
                  // Sorting builds a new collection; for example, names "Lan" and "An" end up in
                  // the order "An", "Lan".
                  Items = new ObservableCollection<JalmeBex_T_User>(Items.OrderBy(s => s.Name).ToList());
              }
              catch
              {

                  IsBusy = false;
              }
              finally
              {
                  IsBusy = false;
              }
          });
        }
        /// <summary>
        /// Only shows an information dialog; nothing is sent from here.
        /// </summary>
        public ICommand GetPasswordCommand
        {
            get => new Command(async e =>
          {
              await Application.Current.MainPage.DisplayAlert("Thông báo", "Mật khẩu được gửi đến số điện thoại", "Đóng");
          });
        }
        public ICommand RegisterCommand
        {
            get => new Command(async e =>
          {
          });
        }
        /// <summary>
        /// Manual login: checks the selected store, loads its details, finds the user by device,
        /// store, name and password, saves the session to SecureStorage and opens the screen for
        /// the user's role.
        /// </summary>
        public ICommand LoginCommand
        {
            get => new Command(async e =>
          {
              if (IsBusy)
                  return;
              // Set before the try so that the early return for a missing store still reaches the
              // finally block and clears it.
              IsBusy = true;
              try
              {
                  #region Xử lý kết nối đến cơ sở kinh doanh
                  // Failures while loading the shop are swallowed, so the user lookup below still
                  // runs with whatever JalmeBexAppUserInfo.CurStore holds.
                  try
                  {
                      if (SelectedStore == null || SelectedStore.Id == default)
                      {
                          LoginStatus = "Chưa chọn cơ sở";
                          // This return leaves the whole command, and LoginStatus tells the view
                          // why nothing happened.
                          return;
                      }
                      var shop = await DataStoreShop.GetItemAsync(SelectedStore.Id);
                      JalmeBexAppUserInfo.Business = shop.Code;
                      JalmeBexAppUserInfo.StoreName = shop.Name;
                      JalmeBexAppUserInfo.StoreAddress = shop.Address;
                      JalmeBexAppUserInfo.StorePhone = shop.Phone;
                      JalmeBexAppUserInfo.IsSpecificCustomer = true;
                      // Notifies MessagingCenter subscribers that login has started; it is sent
                      // only when the shop was loaded without error.
                      MessagingCenter.Send<object>(this, "Đang đăng nhập");
                   
                  }
                  catch
                  {
                  }
                  #endregion
                  var deviceIdentifier = await Task.Run(() => SecureStorage.GetAsync("DeviceId"));
                  // The key uses JalmeBexAppUserInfo.CurStore rather than SelectedStore; both are
                  // set together by ChooseStoreCommand and InitLoginCommand.
                  var user = await DataStore.GetItemAsync($"Phone:{deviceIdentifier.ToString()}:{JalmeBexAppUserInfo.CurStore.Id.ToString()}", Name, Password);
                  // When no user matches, nothing changes and no message is shown; LoginStatus is
                  // set only when an exception reaches the outer catch.
                  if (user != null)
                  {
                      JalmeBexAppUserInfo.IsLogout = false;
                      // One assignment chain gives the same user to the extra view model,
                      // SelectedItem and the shared CurUser.
                      VmJalmeBex_ExtraViewModel.User= SelectedItem=JalmeBexAppUserInfo.CurUser = user;
                      string curUserJson = await Task.Run(() => JsonConvert.SerializeObject(user));
                      await Task.Run(() => SecureStorage.SetAsync("CurRole", "Org"));
                      // Saving the user, role and auto-login flag here is what lets
                      // InitLoginCommand restore this session on the next start.
                      await Task.Run(() => SecureStorage.SetAsync("CurUser", curUserJson));
                      await Task.Run(() => SecureStorage.SetAsync("IsAutoLogin", $"{IsAutoLogin}"));
                      // Uses the same role routing as InitLoginCommand; a user outside the listed
                      // groups stays on this page.
                      if (user.IsAdmin == true)
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainView());

                      }
                       else if (user.UserGroup == "Quản lý")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainView());

                      }
                      else if (user.UserGroup == "Bán hàng")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                      else if (user.UserGroup == "Phục vụ")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                      else if (user.UserGroup == "Pha chế")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                      else if (user.UserGroup == "Thu ngân")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                  }
              }
              catch (Exception)
              {
                  LoginStatus = "Đăng nhập không thành công";
                  IsBusy = false;
              }
              finally
              {
                  IsBusy = false;
              }
          });
        }
        /// <summary>
        /// Works like LoginCommand but also awaits the product kind, part and material lists before
        /// the user lookup. It writes nothing to SecureStorage, so the session is not saved for the
        /// next start.
        /// </summary>
        public ICommand AutoLoginCommand
        {
            get => new Command(async e =>
          {
              if (IsBusy)
                  return;
              IsBusy = true;
              try
              {
                  #region Xử lý kết nối đến cơ sở kinh doanh
                  try
                  {
                      if (SelectedStore == null || SelectedStore.Id == default)
                      {
                          LoginStatus = "Chưa chọn cơ sở";
                          return;
                      }
                      var shop = await DataStoreShop.GetItemAsync(SelectedStore.Id);
                      JalmeBexAppUserInfo.Business = shop.Code;
                      JalmeBexAppUserInfo.StoreName = shop.Name;
                      JalmeBexAppUserInfo.StoreAddress = shop.Address;
                      JalmeBexAppUserInfo.StorePhone = shop.Phone;
                      JalmeBexAppUserInfo.IsSpecificCustomer = true;
                      // Kinds are added under their Code, as in InitLoginCommand; an error here is
                      // swallowed by the catch below together with any shop error.
                      var prdKind = await DataStoreProductKind.GetItemsAsync();
                      foreach (var item in prdKind)
                          JalmeBexAppUserInfo.ProductKind.Add(item.Code, item);
                      var ppk = await DataStoreProductPartOnKind.GetItemsAsync();
                      JalmeBexAppUserInfo.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(ppk);

                      var mpk = await DataStoreProductMaterialOnKind.GetItemsAsync();
                      JalmeBexAppUserInfo.ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(mpk);
                      // Sent only when the shop and all three catalogs loaded without error.
                      MessagingCenter.Send<object>(this, "Hi");
                  }
                  catch { }
                  #endregion

                  var deviceIdentifier = await Task.Run(() => SecureStorage.GetAsync("DeviceId"));
                  // Built the same way as in LoginCommand: "Phone:" plus DeviceId plus ":" plus
                  // the current store Id, together with Name and Password.
                  var user = await DataStore.GetItemAsync($"Phone:{deviceIdentifier.ToString()}:{JalmeBexAppUserInfo.CurStore.Id.ToString()}", Name, Password);
                  //Chuyển sang màn hình tiếp
                  if (user != null)
                  {
                      JalmeBexAppUserInfo.CurUser = user;
                      SelectedItem = user;
                      VmJalmeBex_ExtraViewModel.User = user;
                      if (user.IsAdmin == true)
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainView());
                      }
                      else if (user.UserGroup == "Quản lý")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainView());
                      }
                      else if (user.UserGroup == "Bán hàng")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                      else if (user.UserGroup == "Phục vụ")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                      else if (user.UserGroup == "Pha chế")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                      else if (user.UserGroup == "Thu ngân")
                      {
                          await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MainOrderView());
                      }
                  }
              }
              catch (Exception)
              {
                  LoginStatus = "Đăng nhập không thành công";
                  IsBusy = false;
              }
              finally
              {
                  IsBusy = false;
              }
          });
        }
        /// <summary>
        /// Opens the staff chooser popup, passing "Người dùng", with a scale animation that enters
        /// from the right and leaves to the left; errors are ignored.
        /// </summary>
        [Obsolete]
        public ICommand ChooseStaffCommand
        {
            get => new Command(async e =>
          {
              try
              {


                  var page = new JalmeBex_StaffChooseView("Người dùng");

                  var animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                  {
                      PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                      PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                  };
                  page.Animation = animation;

                  await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(page, true);
                  
              }
              catch (Exception)
              {
              }
          });
        }
        /// <summary>
        /// Opens the user-group chooser popup with the same right-in, left-out scale animation;
        /// errors are ignored.
        /// </summary>
        [Obsolete]
        public ICommand ChooseUserGroupCommand
        {
            get => new Command(async e =>
            {
                try
                {


                    var page = new JalmeBex_UserGroupChooseView();

                    var animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                    };
                    page.Animation = animation;

                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(page, true);

                }
                catch (Exception)
                {
                }
            });
        }
        /// <summary>
        /// Opens the user-function chooser popup with the same animation; errors are ignored.
        /// </summary>
        [Obsolete]
        public ICommand ChooseUserFunctionCommand
        {
            get => new Command(async e =>
            {
                try
                {


                    var page = new JalmeBex_UserFunctionChooseView();

                    var animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                    };
                    page.Animation = animation;

                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(page, true);

                }
                catch (Exception)
                {
                }
            });
        }
        #region Navigation
        /// <summary>
        /// PageTitle must be set before the edit view opens, because SaveUserCommand uses this
        /// exact title to choose between adding and updating.
        /// </summary>
        public ICommand AddCommand
        {
            get => new Command(async e =>
          {
              try
              {
                  PageTitle = "Thêm người dùng";
                  // A blank user replaces the selection so the edit form starts empty.
                  SelectedItem = new JalmeBex_T_User();
                 await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_UserEditView());
              }
              catch (Exception)
              {
              }
          });
        }
        /// <summary>
        /// Leaves SelectedItem as the chosen user, so SaveUserCommand later sends that same object
        /// to UpdateItemAsync.
        /// </summary>
        public ICommand EditCommand
        {
            get => new Command(async e =>
          {
              try
              {
                  PageTitle = "Sửa người dùng";
                 await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_UserEditView());
              }
              catch (Exception)
              {
              }
          });
        }
        #endregion
        /// <summary>
        /// Saves SelectedItem as a new or changed user based on PageTitle, then closes the edit
        /// page.
        /// </summary>
        public ICommand SaveUserCommand
        {
            get => new Command(async e =>
          {

              try
              {
                  // Only the two exact titles set by AddCommand and EditCommand lead to a store
                  // call; with any other title the page is closed without saving.
                  if (PageTitle == "Thêm người dùng")
                  {
                      // Names are compared exactly, and only against the users now in Items, which
                      // LoadDataCommand limits to the current store.
                      if (Items.Where(s => s.Name == SelectedItem.Name).Any())
                      {
                          _toastService.ShortAlert("Trùng tên người dùng, hãy chọn tên khác");
                          return;
                      }

                      // New users are tied to the current store's shop, branch and organisation
                      // Ids.
                      SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                      SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                      SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                      await DataStore.AddItemAsync(SelectedItem);
                  }
                  else if (PageTitle == "Sửa người dùng")
                  {
                      await DataStore.UpdateItemAsync(SelectedItem);
                  }
                 // Reached after a successful add or update; an exception skips it and the page
                 // stays open.
                 await Application.Current.MainPage.Navigation.PopAsync();
              }
              catch (Exception)
              {
              }
          }, e =>
          {
              // The save can run only while neither Name nor Password of SelectedItem equals the
              // empty string.
              if (SelectedItem.Name != "" && SelectedItem.Password != "")
                  return true;
              else
                  return false;
          });
        }

        public ICommand DeleteCommand
        {
            get => new Command(async e =>
          {
              try
              {
                  // The list and selection change only when the store reports that the delete
                  // worked.
                  bool isDeleted= await DataStore.DeleteItemAsync(SelectedItem.Id);
                  if (isDeleted)
                  {
                        Items.Remove(SelectedItem);
                        SelectedItem = new JalmeBex_T_User();
                  }              
              }
              catch (Exception)
              {
              }
          });
        }
        #region
        /// <summary>
        /// Opens a QR scanner page; the scan handler loads the shop whose Id is in the code, makes
        /// it the current store and saves it under "CurShop".
        /// </summary>
        public ICommand ChooseStoreCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                IsChooseStore = false;
                ZXing.Net.Mobile.Forms.ZXingScannerPage scanner = new ZXing.Net.Mobile.Forms.ZXingScannerPage
                {
                    Title = "Quét chọn cơ sở"
                };
                // The handler is attached after the scanner is shown, and the command does not
                // wait for a scan, so IsChooseStore turns true and IsBusy clears before any result
                // arrives.
                await Application.Current.MainPage.Navigation.PushAsync(scanner);
                bool scanHandled = false;
                scanner.OnScanResult += (result) => Device.BeginInvokeOnMainThread(async () =>
                {
                    // The scanner can report several results; the flag makes sure only the first
                    // closes the page and picks a shop.
                    if (scanHandled)
                        return;
                    scanHandled = true;
                    scanner.IsScanning = false;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    IdStore = result.Text;
                    #region Lựa chọn shop
                    try
                    {
                        // Text that is not a Guid makes Guid.Parse throw; the catch swallows it
                        // and the current store stays as it was.
                        var shopId = Guid.Parse(IdStore);
                        var shop = await DataStoreShop.GetItemAsync(shopId);
                        if (shop != null)
                        {
                            // The shop JSON saved here is what InitLoginCommand restores on the
                            // next start.
                            string jsonCurShop = JsonConvert.SerializeObject(shop);
                            JalmeBexAppUserInfo.CurStore = SelectedStore = shop;
                            await SecureStorage.SetAsync("CurShop", jsonCurShop);
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                });
                IsChooseStore = true;
            }
            catch (Exception)
            {

                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });
        #endregion
        /// <summary>
        /// Saves manually entered store details as JSON under "SystemInfo" and copies them into the
        /// shared store fields before closing the page.
        /// </summary>
        public ICommand SaveSystemInfoCommand
        {
            get => new Command(async e =>
          {
              try
              {
                  string systemInfoJson = JsonConvert.SerializeObject(SystemInfo);
                  // Here Business comes from CustomerKindName, while the login commands set it
                  // from the shop's Code.
                  JalmeBexAppUserInfo.Business = SystemInfo.CustomerKindName;
                  JalmeBexAppUserInfo.StoreName = SystemInfo.StoreName;
                  JalmeBexAppUserInfo.StoreAddress = SystemInfo.StoreAddress;
                  JalmeBexAppUserInfo.StorePhone = SystemInfo.StorePhone;
                  // The cast throws when IsSpecificCustomer has no value; the catch then skips the
                  // SecureStorage write and the page stays open, though the shared fields above
                  // are already set.
                  JalmeBexAppUserInfo.IsSpecificCustomer =(bool)SystemInfo.IsSpecificCustomer;
                  await SecureStorage.SetAsync("SystemInfo", systemInfoJson);
                  await Application.Current.MainPage.Navigation.PopAsync();
              }
              catch (Exception)
              {
              }
          });
        }
        /// <summary>
        /// Closes the current page; any navigation error is ignored.
        /// </summary>
        public ICommand CloseCommand
        {
            get => new Command(async e =>
           {
               try
               {
                   await Application.Current.MainPage.Navigation.PopAsync();
               }
               catch (Exception)
               {

               }
           });
        }
        #endregion

    }
}
