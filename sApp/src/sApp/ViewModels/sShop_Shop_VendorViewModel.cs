/*
 * Backs a vendor list: it loads vendors from a data store, lets the user add or edit one on a
 * pushed edit page, deletes one, or picks one for a purchase order. Add and Update set Command and
 * Item and then push sShop_VendorEditView; Save, run from that page, reads Command to create or
 * update and then pops the page. Choose copies SelectedItem into the purchase order view model
 * fetched through DependencyService and returns to the previous page. IsBusy stops loads, saves
 * and deletes from overlapping.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm.Commands;
using sApp.Views;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Shop_VendorViewModel))]

namespace sApp.ViewModels
{
    public class sShop_Shop_VendorViewModel : ViewModelBase
    {
        public sShop_Shop_PurchaseOrderViewModel VmsShop_PurchaseOrderViewModel { get; set; }

        public sShop_Shop_VendorViewModel()
        {
            FirstLoadCommand = new DelegateCommand(FirstLoad, CanFirstLoad);
            LoadCommand = new DelegateCommand(Load, CanLoad);
            AddCommand = new DelegateCommand(Add, CanAdd);
            UpdateCommand = new DelegateCommand(Update, CanUpdate);
            // ChooseCommand reuses CanLoad, which always returns true, so it is always enabled.
            ChooseCommand = new DelegateCommand(Choose, CanLoad);
            SaveCommand = new DelegateCommand(Save, CanSave);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);

            Item = new sShop_T_Vendor();
            SelectedItem = new sShop_T_Vendor();
            Items = new ObservableCollection<sShop_T_Vendor>();

            // Comes from DependencyService, so Choose writes into the same shared instance that
            // any other caller of Get receives.
            VmsShop_PurchaseOrderViewModel = DependencyService.Get<sShop_Shop_PurchaseOrderViewModel>();
        }

        #region Models
        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
           get => _isFirstLoad;
           set
            {
                if (SetProperty(ref _isFirstLoad, value))
                RaisePropertyChanged(() => IsFirstLoad);
            }
        }
        #endregion

        #region DataStore
        /// <summary>
        /// Resolved on each read, falling back to a new sShop_VendorDataStore every time no store
        /// is registered.
        /// </summary>
        public Azures.sShop_IDataStore<sShop_T_Vendor> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Vendor>>() ?? new sShop_VendorDataStore();
        #endregion

        #region Properties
        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(() => PageTitle);
            }
        }
        private string _command;
        /// <summary>
        /// Set to "Add", "Update" or "Choose"; Save acts only on the first two, so a Save after
        /// Choose does nothing.
        /// </summary>
        public string Command
        {
            get => _command;
            set
            {
                if (SetProperty(ref _command, value))
                    RaisePropertyChanged(() => Command);
            }
        }

        private sShop_T_Vendor _item;
        public sShop_T_Vendor Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(() => Item);
            }
        }
        
        private sShop_T_Vendor _selectedItem;
        public sShop_T_Vendor SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(() => SelectedItem);
            }
        }

        private ObservableCollection<sShop_T_Vendor> _items;
        public ObservableCollection<sShop_T_Vendor> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(() => Items);
            }
        }

        public DelegateCommand FirstLoadCommand { get; }
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand AddCommand { get; }
        public DelegateCommand UpdateCommand { get; }
        public DelegateCommand ChooseCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        #endregion

        #region Functions
        /// <summary>
        /// Returns false after FirstLoad succeeds; Load never sets IsFirstLoad, so only FirstLoad
        /// disables this command.
        /// </summary>
        bool CanFirstLoad()
        {
            return !IsFirstLoad;
        }

        bool CanLoad()
        {
            return true;
        }

        bool CanAdd()
        {
            return true;
        }

        bool CanUpdate()
        {
            return true;
        }

        bool CanSave()
        {
            return true;
        }

        bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Clears Items and refills it in store order; every vendor gets the same blank caption,
        /// white colour and hidden extra.
        /// </summary>
        async void FirstLoad()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                foreach (var item in items)
                {
                    item.ChosenCaption = "";
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    Items.Add(item);
                }

                IsFirstLoad = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the same way as FirstLoad but leaves IsFirstLoad alone, so it can refresh any
        /// number of times; vendors are not sorted.
        /// </summary>
        async void Load()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                foreach (var item in items)
                {
                    item.ChosenCaption = "";
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void Add()
        {
            try
            {
                Command = "Add";
                PageTitle = "THÊM NHÀ CUNG CẤP MỚI";
                // Item is replaced before the push, so the edit page opens on a blank vendor and
                // Save later takes the "Add" branch.
                Item = new sShop_T_Vendor();
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_VendorEditView());
            }
            catch (Exception)
            {
            }
        }

        async void Update()
        {
            try
            {
                Command = "Update";
                PageTitle = "CHỈNH SỬA NHÀ CUNG CẤP";
                // Item is the selected vendor object itself, so edits made on the edit page change
                // that vendor in Items right away.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_VendorEditView());
            }
            catch (Exception)
            {
            }
        }

        async void Choose()
        {
            try
            {
                Command = "Choose";
                PageTitle = "Chọn khách hàng";
                // The vendor is set on the purchase order view model before PopAsync, so it is
                // already in place when the previous page shows again.
                VmsShop_PurchaseOrderViewModel.Vendor = SelectedItem;
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        }

        async void Save()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                if (Command == "Add")
                {
                    // A non-null result from the store is appended to Items and the edit page is
                    // popped; a null result keeps the page open.
                    var data = await DataStore.AddItemAsync(Item);
                    if (data!=null)
                    {
                        Items.Add(data);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    // Only a true result pops the page; Items already holds the edited object when
                    // Item came from Update.
                    var ret = await DataStore.UpdateItemAsync(Item);
                    if (ret == true)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        var items = Items.Where((sShop_T_Vendor s) => s.Id == Item.Id).FirstOrDefault();
                        var stable = Item;

                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void Delete()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // SelectedItem.Id goes to the store, and Items loses the vendor only on a true
                // result; a false result or an exception leaves the list as it was.
                var deletedTable = await DataStore.DeleteItemAsync(SelectedItem.Id);
                if (deletedTable == true)
                {
                    Items.Remove(SelectedItem);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        
        /// <summary>
        /// Pops the current page without awaiting it, so the try only sees errors raised before
        /// PopAsync returns its task; the getter builds a new Command on each read.
        /// </summary>
        public System.Windows.Input.ICommand CloseCommand => new Xamarin.Forms.Command<object>((e) =>
        {
            try{
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });
    }
}
