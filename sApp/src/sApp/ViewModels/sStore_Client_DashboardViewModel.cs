/*
 * Builds the signed-in client's stock summary. It loads every receive/return quantity record,
 * keeps those owned by sStoreAppUserInfo.CurClient, and condenses them into at most five
 * InStockItems rows. The customer login must have set the current client before LoadDataCommand
 * runs. SaveReceiveReturnQuantityCommand writes SelectedItem back through the same data store,
 * choosing add or update from PageTitle. The class is registered with DependencyService, so other
 * code that fetches it gets the shared instance.
 */
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_DashboardViewModel))]

namespace sApp.ViewModels
{
    using System;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    using Xamarin.Forms;
    using Newtonsoft.Json;
    using Plugin.Media;

    using sApp.Models;
    using sApp.Azures;
    using sApp.Views;
    using sApp.DependencyServices;
    using sApp.Favorite;

    public class sStore_Client_DashboardViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;

        private ObservableCollection<sStore_T_ReceiveReturnQuantity> _items;

        private string _name;

        private string _password;

        private string _pageTitle;

        private sStore_T_ReceiveReturnQuantity _selectedItem;

        private string _loginStatus;

        private ObservableCollection<sStore_T_InStock> _inStockItems;

        #region View Model
        public sStore_Client_ExtraViewModel VmsStore_Client_ExtraViewModel { get; set; }
        public sStore_Client_DashboardViewModel()
        {
            SelectedItem = new sStore_T_ReceiveReturnQuantity();
            Items = new ObservableCollection<sStore_T_ReceiveReturnQuantity>();
            InStockItems = new ObservableCollection<sStore_T_InStock>();

            _toastService = DependencyService.Get<IToastService>();

            VmsStore_Client_ExtraViewModel = DependencyService.Get<sStore_Client_ExtraViewModel>();
        }
        #endregion

        #region Service Properties
        /// <summary>
        /// When nothing is registered for this record type, a new sStore_Client_InStockDataStore is
        /// created on each access.
        /// </summary>
        public sStore_Client_IDataStore<sStore_T_ReceiveReturnQuantity> DataStore => DependencyService.Get<sStore_Client_IDataStore<sStore_T_ReceiveReturnQuantity>>() ?? new sStore_Client_InStockDataStore();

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

        public sStore_T_ReceiveReturnQuantity SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ObservableCollection<sStore_T_ReceiveReturnQuantity> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<sStore_T_InStock> InStockItems
        {
            get => _inStockItems;
            set
            {
                if (SetProperty(ref _inStockItems, value))
                    RaisePropertyChanged(nameof(InStockItems));
            }
        }
        #endregion

        #region Commands
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Items is cleared in place rather than replaced, so bound views keep the same
                // collection.
                Items.Clear();

                var listItems = await DataStore.GetItemsAsync();

                foreach (var item in listItems)
                {
                    // Only records whose owner id matches the signed-in client are kept. A null
                    // CurClient throws on the first record, and the load ends in the catch with
                    // InStockItems left as it was.
                    if (sStoreAppUserInfo.CurClient.Id == item.IdProductOwner)
                    {
                        #region Fulfill

                        // Display fields are reset to their unselected defaults before the record
                        // is shown.
                        item.ChosenCaption = "";
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        #endregion

                        Items.Add(item);
                    }
                }

                // Groups by code, name and unit and sums the in, out and current quantities. Unit
                // is left out of the projection, so two units of the same product give two rows
                // with identical code and name.
                var InStockGroupList =
                        from p in Items
                        group p by new { p.Code, p.Name, p.Unit } into g
                        select new { g.Key.Code, g.Key.Name, QuantityIn = g.Sum(m => m.QuantityIn), QuantityOut = g.Sum(m => m.QuantityOut), QuantityInStock = g.Sum(m => m.Quantity) };

                var list = from s in InStockGroupList orderby s.QuantityIn descending select s;

                // A new collection is assigned rather than cleared, which raises a property change
                // for InStockItems.
                InStockItems = new ObservableCollection<sStore_T_InStock>();

                long i = 0;

                var inStockItem = new sStore_T_InStock();

                inStockItem.Code = "Khác";
                inStockItem.Name = "Khác";
                inStockItem.QuantityIn = 0;
                inStockItem.QuantityOut = 0;
                inStockItem.Quantity = 0;

                foreach (var item in list)
                {
                    // i is compared before it is incremented, so positions 0 to 3 become their own
                    // rows and every later group is summed into the trailing row. Example: six
                    // groups with QuantityIn 50, 40, 30, 20, 10 and 5 give rows for 50, 40, 30 and
                    // 20, plus a last row with QuantityIn 15.
                    if (i++ >= 4)
                    {
                        inStockItem.QuantityIn += item.QuantityIn;
                        inStockItem.QuantityOut += item.QuantityOut;
                        inStockItem.Quantity += item.QuantityInStock;
                    }
                    else
                    {
                        var _inStockItem = new sStore_T_InStock();

                        _inStockItem.Code = item.Code;
                        _inStockItem.Name = item.Name;
                        _inStockItem.QuantityIn = item.QuantityIn;
                        _inStockItem.QuantityOut = item.QuantityOut;
                        _inStockItem.Quantity = item.QuantityInStock;

                        InStockItems.Add(_inStockItem);
                    }
                }

                // The remainder row is always added last. With four or fewer groups, its totals
                // stay 0.
                InStockItems.Add(inStockItem);
            }
            catch (System.Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand SaveReceiveReturnQuantityCommand => new Command(async (e) =>
        {
            try
            {
                bool saved;
                // Adds when PageTitle equals the add-title text and otherwise updates. An add
                // counts as saved when the store returns a non-null item.
                if (PageTitle == "Thêm người dùng")
                {
                    saved = await DataStore.AddItemAsync(SelectedItem) != null;
                }
                else
                {
                    saved = await DataStore.UpdateItemAsync(SelectedItem);
                }
                // A failed save becomes an exception whose message is shown in the alert. The page
                // is popped only on success.
                if (!saved)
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
