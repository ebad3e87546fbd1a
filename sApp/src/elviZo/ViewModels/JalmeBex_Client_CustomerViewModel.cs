/*
 * Drives the client-side login, the customer pick, add, edit, save and delete screens, and a
 * one-entry shop list. Login reads the device id from secure storage and asks the data store for a
 * customer matching it, Name and Password. On a match it opens the client main view, shares the
 * customer with the extra view model and JalmeBexAppUserInfo.CurClient, and writes the device id
 * back to the store. Add and edit both work on SelectedItem, save writes SelectedItem to the
 * store, and choose hands it to the return-order view model. Most commands catch and drop their
 * own exceptions; login alone reports a failure message.
 */
using elviZo.Azures;
using System;
using System.Collections.Generic;
using elviZo.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using elviZo.Views;
using Xamarin.Essentials;
using System.Globalization;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_Client_CustomerViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_Client_CustomerViewModel:ViewModelBase
    {
        private string _pageTitle;
        private JalmeBex_T_Customer _selectedItem;
        private ObservableCollection<JalmeBex_T_Customer> _items;
        private ObservableCollection<JalmeBex_T_Customer> _curItems;
        private string _name;
        private string _password;
        private string _loginStatus;
        private ObservableCollection<JalmeBex_T_Shop> _shopItems;
        private JalmeBex_T_Shop _selectedShop;
        public JalmeBex_Client_CustomerViewModel()
        {
            // Non-null starting values let bindings, the Clear and Add calls in LoadDataCommand,
            // and the SelectedItem.Id read in delete run before any data has loaded.
            SelectedItem = new JalmeBex_T_Customer();
            Items = new ObservableCollection<JalmeBex_T_Customer>();
            CurItems = new ObservableCollection<JalmeBex_T_Customer>();
            ShopItems = new ObservableCollection<JalmeBex_T_Shop>();
            // DependencyService.Get returns the shared registered instance by default, so values
            // set on these two view models are visible to other code that resolves them the same
            // way.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_Client_ExtraViewModel = DependencyService.Get<JalmeBex_Client_ExtraViewModel>();
        }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_Client_ExtraViewModel VmJalmeBex_Client_ExtraViewModel { get; set; }
        /// <summary>
        /// Resolved again on every access; when no store is registered, each access builds a new
        /// JalmeBex_T_CustomerDataStore, so the login, update, delete and save calls can each get a
        /// separate instance.
        /// </summary>
        public JalmeBex_Client_IDataStore<JalmeBex_T_Customer> DataStore => DependencyService.Get<JalmeBex_Client_IDataStore<JalmeBex_T_Customer>>() ?? new JalmeBex_T_CustomerDataStore();

        public string PageTitle { get => _pageTitle; set
            {
                // The change is raised only when SetProperty reports that the stored value
                // changed; every property below follows the same pattern.
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged("PageTitle");
            }
        }
        public string Name
        {
            get => _name; set
            {
                if (SetProperty(ref _name, value))
                    RaisePropertyChanged("Name");
            }
        }
        public string Password
        {
            get => _password; set
            {
                if (SetProperty(ref _password, value))
                    RaisePropertyChanged("Password");
            }
        }
        public string LoginStatus
        {
            get => _loginStatus; set
            {
                if (SetProperty(ref _loginStatus, value))
                    RaisePropertyChanged("LoginStatus");
            }
        }
        public JalmeBex_T_Customer SelectedItem
        {
            get => _selectedItem; set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged("SelectedItem");
            }
        }
        public JalmeBex_T_Shop SelectedShop
        {
            get => _selectedShop; set
            {
                if (SetProperty(ref _selectedShop, value))
                    RaisePropertyChanged("SelectedShop");
            }
        }
        public ObservableCollection<JalmeBex_T_Customer> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }

        public ObservableCollection<JalmeBex_T_Customer> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged("CurItems");
            }
        }
        public ObservableCollection<JalmeBex_T_Shop> ShopItems
        {
            get => _shopItems;
            set
            {
                if (SetProperty(ref _shopItems, value))
                    RaisePropertyChanged("ShopItems");
            }
        }
        /// <summary>
        /// A new Command is built on each read of the getter, so reentry is blocked by the IsBusy
        /// flag rather than by the command object.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)                   
                        return;
                    IsBusy = true;
                    try
                    {
                        // GetAsync runs on a pool thread and .Result blocks until it finishes; if
                        // no DeviceId was ever stored the result is null, ToString throws, and the
                        // outer catch sets the failure message.
                        var deviceId = Task.Run(() => SecureStorage.GetAsync("DeviceId"));
                        // A null customer means no match: the command then just ends, leaving
                        // LoginStatus unchanged, since only a thrown exception sets the failure
                        // text.
                        var cust = await DataStore.GetItemAsync(deviceId.Result.ToString(), Name, Password);
                        if (cust != null)
                        {
                            // The main view is pushed first; the customer reaches the shared
                            // holders and SelectedItem only after that push completes.
                            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_MainView());
                            VmJalmeBex_Client_ExtraViewModel.Client = JalmeBexAppUserInfo.CurClient = cust;
                            SelectedItem = cust;
                            // The device id write-back has its own empty catch, so a failed update
                            // still leaves the user logged in on the main view.
                            try
                            {
                                SelectedItem.IdDevice = deviceId.Result.ToString();
                                await DataStore.UpdateItemAsync(SelectedItem);
                            }
                            catch { }
                        }
                    }
                    catch (Exception)
                    {
                        // Vietnamese for a failed login, shown through the LoginStatus binding.
                        LoginStatus = "Đăng nhập không thành công";
                        IsBusy = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // Uses the same IsBusy guard as login.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // The list is rebuilt from scratch with one fixed shop each time the
                        // command runs, and that shop also becomes SelectedShop.
                        ShopItems.Clear();
                        var item = new JalmeBex_T_Shop();
                        item.ImageURI = "https://cdn.icon-icons.com/icons2/1603/PNG/512/real-setate-house-home-apartment_108558.png";
                        item.Code = "Cơ sở Phú Quốc";
                        item.Name = "Cơ sở Phú Quốc";
                        item.Latitude = "10,123456789012345";
                        item.Longtitude = "103,987654321098765";
                        // The coordinate strings use a comma decimal separator, so they are parsed
                        // with the vi-VN culture: "10,123456789012345" becomes 10.123456789012345,
                        // while an invariant culture would read the comma as a group separator and
                        // give 10123456789012345.
                        item.GPSLocation = new Location(Double.Parse(item.Latitude, CultureInfo.CreateSpecificCulture("vi-VN")), Double.Parse(item.Longtitude, CultureInfo.CreateSpecificCulture("vi-VN")));
                        ShopItems.Add(item);
                        SelectedShop = item;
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
            }
        }

        public ICommand ChooseCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // SelectedItem is passed to the return-order view model as both Customer and
                    // CustomerForEdit before the picker page is popped; this command has no try
                    // block.
                    VmJalmeBex_ReturnOrderViewModel.Customer = SelectedItem;
                    VmJalmeBex_ReturnOrderViewModel.CustomerForEdit = SelectedItem;
                    await Application.Current.MainPage.Navigation.PopAsync();
                });
            }
        }
        public ICommand AddCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Vietnamese for "Add customer"; SelectedItem is replaced by an empty
                        // customer so the edit page starts blank.
                        PageTitle = "Thêm khách hàng";
                        SelectedItem = new JalmeBex_T_Customer();
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_EditClientView("Đăng ký người dùng"));
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        public ICommand EditCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Unlike add, SelectedItem is left as it is, so the edit page works on
                        // whichever customer is currently selected.
                        PageTitle = "Chỉnh sửa khách hàng";
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerEditView());
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        public ICommand DeleteCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The item is removed locally only after the store delete succeeds.
                        if (!await DataStore.DeleteItemAsync(SelectedItem.Id)) return;
                        Items.Remove(SelectedItem);
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        public ICommand SaveCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The pop runs only after the update completes; if the update throws, the
                        // catch drops the error and the page stays open.
                        await DataStore.UpdateItemAsync(SelectedItem);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // PopAsync is not awaited, so the catch only sees exceptions thrown before
                        // the call returns its task.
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
