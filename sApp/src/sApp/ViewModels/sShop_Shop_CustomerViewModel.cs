/*
 * Manages the current shop's customer list and the add, edit, choose and delete flows around it.
 * Load fills Items from a data store resolved through DependencyService. Add or Update sets
 * Command and PageTitle, prepares Item and pushes the edit page; Save then branches on Command to
 * fill in coordinates, stamp shop identifiers, write through the store and pop back. Choose hands
 * SelectedItem to the sale order view model, while Delete removes SelectedItem from both the store
 * and the list. Loading, saving and deleting share the IsBusy flag, so an overlapping call returns
 * at once.
 */
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm.Commands;
using sApp.Views;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Shop_CustomerViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// The assembly attribute above registers this class with DependencyService. By default
    /// DependencyService.Get hands out one shared instance, so the list, Item and Command persist
    /// across pages that resolve it that way.
    /// </summary>
    public class sShop_Shop_CustomerViewModel : ViewModelBase
    {
        #region[]
        private bool _isFirstLoad;
        private string _pageTitle;
        /// <summary>
        /// Save reads _command to pick the insert or update path. Any other value, such as
        /// "Choose", makes Save do nothing but set and clear IsBusy.
        /// </summary>
        private string _command = "Add";
        /// <summary>
        /// Item is the customer being edited and SelectedItem is the one picked in the list. Update
        /// keeps them as separate objects, so edits touch only Item.
        /// </summary>
        private sShop_T_Customer _item;
        private sShop_T_Customer _selectedItem;
        private ObservableCollection<sShop_T_Customer> _items;
        public sShop_Shop_SaleOrderViewModel VmsShop_Shop_SaleOrderViewModel { get; set; }

        public sShop_All_LoginViewModel VmsShop_LoginViewModel { get; set; }

        /// <summary>
        /// Resolved on every access: a registered implementation wins, otherwise a new
        /// sShop_CustomerDataStore is built each time, so state held by that fallback instance does
        /// not survive between calls.
        /// </summary>
        public sShop_IDataStore<sShop_T_Customer> DataStore => Xamarin.Forms.DependencyService.Get<sShop_IDataStore<sShop_T_Customer>>() ?? new sShop_CustomerDataStore();

        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                // RaisePropertyChanged runs only when SetProperty reports that the value was
                // stored; the other properties follow the same pattern.
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged("IsFirstLoad");
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged("PageTitle");
            }
        }

        public string Command
        {
            get { return _command; }
            set
            {
                if (SetProperty(ref _command, value))
                    RaisePropertyChanged("Command");
            }
        }

        public sShop_T_Customer Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged("Item");
            }
        }

        public sShop_T_Customer SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged("SelectedItem");
            }
        }

        public ObservableCollection<sShop_T_Customer> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }

        public DelegateCommand FirstLoadCommand { get; }

        public DelegateCommand LoadCommand { get; }

        public DelegateCommand ChooseCommand { get; }

        public DelegateCommand AddCommand { get; }

        public DelegateCommand UpdateCommand { get; }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        #endregion

        #region[]
        public sShop_Shop_CustomerViewModel()
        {
            // FirstLoadCommand can execute only while IsFirstLoad is false. ChooseCommand reuses
            // CanLoad, so, like the remaining commands, it can always execute.
            FirstLoadCommand = new DelegateCommand(FirstLoad, CanFirstLoad);
            LoadCommand = new DelegateCommand(Load, CanLoad);
            ChooseCommand = new DelegateCommand(Choose, CanLoad);
            AddCommand = new DelegateCommand(Add, CanAdd);
            UpdateCommand = new DelegateCommand(Update, CanUpdate);
            SaveCommand = new DelegateCommand(Save, CanSave);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);
            // Item and SelectedItem start as blank customers, so bindings and the Update and
            // Delete paths have non-null objects before the user picks anything.
            Item = new sShop_T_Customer();
            SelectedItem = new sShop_T_Customer();
            Items = new ObservableCollection<sShop_T_Customer>();
            // The sale order and login view models are fetched once here. Choose and LogoutCommand
            // write into these same instances.
            VmsShop_Shop_SaleOrderViewModel = Xamarin.Forms.DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            VmsShop_LoginViewModel = Xamarin.Forms.DependencyService.Get<sShop_All_LoginViewModel>();
        }

        private bool CanFirstLoad()
        {
            #region[]
            return !IsFirstLoad;
            #endregion[]
        }

        private bool CanLoad()
        {
            #region[]
            return true;
            #endregion[]
        }

        private bool CanAdd()
        {
            #region[]
            return true;
            #endregion[]
        }

        private bool CanUpdate()
        {
            #region[]
            return true;
            #endregion[]
        }

        private bool CanSave()
        {
            #region[]
            return true;
            #endregion[]
        }

        private bool CanDelete()
        {
            #region[]
            return true;
            #endregion[]
        }

        private async void FirstLoad()
        {
            #region[]
            // A call that arrives while another load, save or delete is running is dropped here.
            // The finally block clears the flag even when the fetch fails.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Items is cleared before the await, so the list shows empty until the store
                // returns. Each fetched customer then has its chosen caption, colour and
                // extra-display flag reset before it is added.
                Items.Clear();

                var tmp = await DataStore.GetItemsAsync();

                foreach (var s in tmp)
                {
                    s.ChosenCaption = "";

                    s.ChosenColor = "White";

                    s.IsDisplayExtra = false;

                    Items.Add(s);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            #endregion[]
        }

        private async void Load()
        {
            #region[]
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Does the same refresh as FirstLoad, but its command has no IsFirstLoad gate, so
                // it can run any number of times.
                Items.Clear();

                var tmp = await DataStore.GetItemsAsync();

                foreach (var s in tmp)
                {
                    s.ChosenCaption = "";

                    s.ChosenColor = "White";

                    s.IsDisplayExtra = false;

                    Items.Add(s);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            #endregion[]
        }

        private async void Choose()
        {
            #region[]
            try
            {
                // Setting Command to "Choose" means a later Save takes neither the add nor the
                // update path.
                Command = "Choose";

                PageTitle = "CHỌN KHÁCH HÀNG";

                // The selected customer object itself, not a copy, is handed to the sale order
                // view model before the page pops.
                VmsShop_Shop_SaleOrderViewModel.Customer = SelectedItem;

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        }

        private async void Add()
        {
            #region[]
            try
            {
                Command = "Add";

                PageTitle = "THÊM KHÁCH HÀNG MỚI";

                // Item is reset before the push, so Save in Add mode inserts a new customer
                // instead of resending fields from an earlier edit.
                Item = new sShop_T_Customer();

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_CustomerEditView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        }

        private async void Update()
        {
            #region[]
            try
            {
                // This routes the next Save to the update path, which checks ownership and
                // replaces the list entry by Id.
                Command = "Update";

                PageTitle = "CHỈNH SỬA KHÁCH HÀNG";

                // This blank instance is replaced at once; after the next line Item is a copy of
                // SelectedItem, so the listed customer changes only after a successful save.
                Item = new sShop_T_Customer();

                Item = CopyCustomer(SelectedItem);

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_CustomerEditView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        }

        private async void Save()
        {
            #region[]
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                if (Command == "Add")
                {
                    // Any failure while choosing or looking up a location is caught here, and the
                    // customer is still saved with the Latitude and Longtitude it already had.
                    try
                    {
                        // The action sheet returns the text of the tapped button. The first option
                        // and the default label both geocode Item.Address and take the first
                        // match, while the GPS option uses the device's last known location.
                        string answer = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Lưu vị trí", "Mặc định", null, "Lưu vị trí từ địa chỉ", "Lưu vị trí từ GPS");
                        if (answer.Contains("Lưu vị trí từ địa chỉ"))
                        {
                            var location = (await Xamarin.Essentials.Geocoding.GetLocationsAsync(Item.Address))?.FirstOrDefault();
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                        else if (answer.Contains("Lưu vị trí từ GPS"))
                        {
                            var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                        else
                        {
                            var location = (await Xamarin.Essentials.Geocoding.GetLocationsAsync(Item.Address))?.FirstOrDefault();
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // The new customer is stamped with the current shop, branch and organisation,
                    // and with the DeviceId kept in secure storage. This needs
                    // sShopAppUserInfo.CurShop to be set.
                    Item.IdShop = sShopAppUserInfo.CurShop.Id;
                    Item.IdBranch = sShopAppUserInfo.CurShop.IdBranch;
                    Item.IdOrg = sShopAppUserInfo.CurShop.IdOrg;
                    Item.DeviceId = await Xamarin.Essentials.SecureStorage.GetAsync("DeviceId");

                    // AddItemAsync yields the stored customer or null. Only a non-null result is
                    // added to Items, after which Item is reset and the page pops; a null leaves
                    // the page open with the entered data.
                    var result = await DataStore.AddItemAsync(Item);

                    if (result != null)
                    {
                        Items.Add(result);

                        Item = new sShop_T_Customer();

                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    // Only customers owned by the current shop can be edited. The early return
                    // still passes through finally, so IsBusy is cleared.
                    if (Item.IdShop != sShopAppUserInfo.CurShop.Id)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Thông báo", "Không thể sửa thông tin, khách hàng không thuộc cửa hàng", "Đóng");
                        return;
                    }

                    try
                    {
                        string answer = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Lưu vị trí", "Mặc định", null, "Lưu vị trí từ địa chỉ", "Lưu vị trí từ GPS");
                        if (answer.Contains("Lưu vị trí từ địa chỉ"))
                        {
                            var location = (await Xamarin.Essentials.Geocoding.GetLocationsAsync(Item.Address))?.FirstOrDefault();
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                        else if (answer.Contains("Lưu vị trí từ GPS"))
                        {
                            var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                        else
                        {
                            var location = (await Xamarin.Essentials.Geocoding.GetLocationsAsync(Item.Address))?.FirstOrDefault();
                            Item.Latitude = location.Latitude.ToString();
                            Item.Longtitude = location.Longitude.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // Items is refreshed after a successful save by replacing the listed customer
                    // with the edited copy.
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                        // The list entry is found by Id and swapped for the edited copy at the
                        // same index. For example, with Items [A (Id 5), B (Id 7)] and an edited
                        // Item with Id 7, index 1 is replaced, and SelectedItem follows if it was
                        // B.
                        var _Item = Items.Where((sShop_T_Customer s) => s.Id == Item.Id).FirstOrDefault();

                        if (_Item != null)
                        {
                            Items[Items.IndexOf(_Item)] = Item;

                            if (SelectedItem == _Item) SelectedItem = Item;
                        }

                        // Item is reset only after a successful update, so a failed one keeps the
                        // edits in place.
                        Item = new sShop_T_Customer();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            #endregion[]
        }

        /// <summary>
        /// Builds a shallow copy from every public property that can be both read and written and
        /// takes no index. Reference-typed values stay shared between the copy and the source; a
        /// null source gives null.
        /// </summary>
        private static sShop_T_Customer CopyCustomer(sShop_T_Customer source)
        {
            if (source == null) return null;

            var copy = new sShop_T_Customer();

            foreach (var p in typeof(sShop_T_Customer).GetProperties())
            {
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    p.SetValue(copy, p.GetValue(source));
            }

            return copy;
        }

        private async void Delete()
        {
            #region[]
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Like Update, Delete refuses a customer that belongs to another shop.
                if (SelectedItem.IdShop != sShopAppUserInfo.CurShop.Id)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Thông báo", "Không thể xóa, khách hàng không thuộc cửa hàng", "Đóng");
                    return;
                }

                // With both accept and cancel labels, DisplayAlert returns true for accept. The
                // bool is parsed back from its text, so only accept continues.
                var result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Thông báo", "Xóa khách hàng", "Đồng ý", "Đóng");

                if (!bool.Parse(result.ToString())) return;

                // The entry leaves Items only when the store reports success.
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                {
                    Items.Remove(SelectedItem);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            #endregion
        }

        #endregion

        #region[]
        public System.Windows.Input.ICommand LogoutCommand => new Xamarin.Forms.Command(e =>
        {
            #region[]
            try
            {
                // Status is set before the login page is pushed. PushAsync is not awaited, so the
                // command returns before navigation finishes. The login page is stacked on top of
                // the current pages rather than replacing them.
                VmsShop_LoginViewModel.Status = "Đã đăng xuất";

                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_LoginView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand CloseCommand => new Xamarin.Forms.Command(e =>
        {
            #region[]
            try
            {
                // Pops the top page without awaiting the navigation.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        #endregion[]
    }
}
