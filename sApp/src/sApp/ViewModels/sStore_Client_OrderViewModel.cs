/*
 * Loads today's return and receive orders for the current client into bindable lists, and opens
 * detail pages for the selected order. LoadDataCommand reads each order type from its data store
 * and keeps orders dated today whose IdProductOwner matches sStoreAppUserInfo.CurClient.Id. It
 * then resets their display flags and publishes them newest first. The Selected properties hold
 * the item that ViewReceiveDetailCommand or ViewReturnDetailCommand passes to the pushed detail
 * view. IsBusy is shared between InitOrderCommand and LoadDataCommand so that neither starts while
 * one of them is running.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_OrderViewModel))]

namespace sApp.ViewModels
{
    public class sStore_Client_OrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Both services are resolved once, in the constructor, from DependencyService.
        /// </summary>
        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;

        private string _pageTitle;
        private ObservableCollection<sStore_T_ReturnOrder> _returnItems;
        private sStore_T_ReturnOrder _selectedReturnItem;
        /// <summary>
        /// The constructor does not set this, so it stays null until code assigns it.
        /// </summary>
        private ObservableCollection<sStore_T_ReturnOrder> _curReturnItems;
        private ObservableCollection<sStore_T_ReturnOrderDetailEx> _returnDetailItems;

        private ObservableCollection<sStore_T_ReceiveOrder> _receiveItems;
        private sStore_T_ReceiveOrder _selectedReceiveItem;
        private ObservableCollection<sStore_T_ReceiveOrderDetailEx> _receiveDetailItems;

        /// <summary>
        /// Starts every list empty and both selections as blank objects, so bindings and the detail
        /// commands never see null before the first load.
        /// </summary>
        public sStore_Client_OrderViewModel()
        {
            PageTitle = "Hàng giao - nhận trong ngày";

            SelectedReceiveItem = new sStore_T_ReceiveOrder();
            ReceiveItems = new ObservableCollection<sStore_T_ReceiveOrder>();
            ReceiveDetailItems = new ObservableCollection<sStore_T_ReceiveOrderDetailEx>();

            SelectedReturnItem = new sStore_T_ReturnOrder();
            ReturnItems = new ObservableCollection<sStore_T_ReturnOrder>();
            ReturnDetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();

            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
        }

        /// <summary>
        /// Each getter asks DependencyService again on every access and builds a new default store
        /// when nothing is registered, so repeated reads may return different instances.
        /// </summary>
        public sStore_IDataStore<sStore_T_User> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_User>>() ?? new sStore_T_UserDataStore();
        public sStore_IDataStore<sStore_T_ReceiveOrder> DataStoreReceiveOrder => DependencyService.Get<sStore_IDataStore<sStore_T_ReceiveOrder>>() ?? new sStore_ReceiveOrderDataStore();
        public sStore_IDataStore<sStore_T_ReceiveOrderDetailEx> DataStoreReceiveOrderDetailEx => DependencyService.Get<sStore_IDataStore<sStore_T_ReceiveOrderDetailEx>>() ?? new sStore_ReceiveOrderDetailExDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrder> DataStoreReturnOrder => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrder>>() ?? new sStore_ReturnOrderDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrderDetailEx> DataStoreReturnOrderDetailEx => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrderDetailEx>>() ?? new sStore_ReturnOrderDetailExDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrderList> DataStoreReturnOrderList => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrderList>>() ?? new sStore_ReturnOrderListDataStore();

        #region PageDesign

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                // RaisePropertyChanged runs only when SetProperty returns true, and the same
                // pattern is used by every property below.
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public sStore_T_ReturnOrder SelectedReturnItem
        {
            get => _selectedReturnItem;
            set
            {
                if (SetProperty(ref _selectedReturnItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedReturnItem));
                }
            }
        }

        public sStore_T_ReceiveOrder SelectedReceiveItem
        {
            get => _selectedReceiveItem;
            set
            {
                if (SetProperty(ref _selectedReceiveItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedReceiveItem));
                }
            }
        }
        #endregion

        public ObservableCollection<sStore_T_ReturnOrder> ReturnItems
        {
            get => _returnItems;
            set
            {
                if (SetProperty(ref _returnItems, value))
                {
                    RaisePropertyChanged(nameof(ReturnItems));
                }
            }
        }
        public ObservableCollection<sStore_T_ReceiveOrder> ReceiveItems
        {
            get => _receiveItems;
            set
            {
                if (SetProperty(ref _receiveItems, value))
                {
                    RaisePropertyChanged(nameof(ReceiveItems));
                }
            }
        }

        public ObservableCollection<sStore_T_ReturnOrderDetailEx> ReturnDetailItems
        {
            get => _returnDetailItems;
            set
            {
                if (SetProperty(ref _returnDetailItems, value))
                {
                    RaisePropertyChanged(nameof(ReturnDetailItems));
                }
            }
        }

        public ObservableCollection<sStore_T_ReceiveOrderDetailEx> ReceiveDetailItems
        {
            get => _receiveDetailItems;
            set
            {
                if (SetProperty(ref _receiveDetailItems, value))
                {
                    RaisePropertyChanged(nameof(ReceiveDetailItems));
                }
            }
        }


        public ObservableCollection<sStore_T_ReturnOrder> CurReturnItems
        {
            get => _curReturnItems;
            set
            {
                if (SetProperty(ref _curReturnItems, value))
                {
                    RaisePropertyChanged(nameof(CurReturnItems));
                }
            }
        }

        /// <summary>
        /// Each read of a command property builds a new Command, so a binding keeps whichever
        /// instance it read.
        /// </summary>
        public ICommand InitOrderCommand => new Command(async (e) =>
        {
            // Returns at once while LoadDataCommand or an earlier run holds IsBusy; finally always
            // clears the flag.
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                PageTitle = "Đặt đơn bán hàng";
                return;
            }
            catch (Exception) { return; }
            finally { IsBusy = false; }
        });

        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            // The IsBusy guard drops a second tap while a load is running.
            if (IsBusy) return;
            IsBusy = true;
            // Clears the return selection before reloading, so a detail view opened later cannot
            // show an order from the old list.
            SelectedReturnItem = new sStore_T_ReturnOrder();
            try
            {
                // Keeps only orders whose OrderDate falls on today's local date, for example 09:15
                // and 17:40 of the current day but not 23:59 of the day before. A null OrderDate
                // throws here and is swallowed by the empty catch.
                var items = (await DataStoreReturnOrder.GetItemsAsync()).Where(s => s.OrderDate.Value.Date == DateTime.Now.Date).ToList<sStore_T_ReturnOrder>();
                // Fills a new collection, so if the fetch above throws, the previous ReturnItems
                // stays bound.
                ReturnItems = new ObservableCollection<sStore_T_ReturnOrder>();
                foreach (var item in items)
                {
                    // Only orders owned by the current client are shown. The same check is made
                    // again for receive orders.
                    if (sStoreAppUserInfo.CurClient.Id == item.IdProductOwner)
                    {
                        // Resets the row highlight and the collapsed extra panel, so no display
                        // state carries over from an earlier load.
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        ReturnItems.Add(item);
                    }
                }
                // Replaces the collection with a copy sorted newest first. Because it is a new
                // collection, the setter notifies the view once with the final order.
                ReturnItems = new ObservableCollection<sStore_T_ReturnOrder>(ReturnItems.OrderByDescending(s => s.OrderDate));
            }
            catch (Exception) { }
            finally { IsBusy = false; }

            #region RecieveOrder
            // This section runs after the return section's finally has already set IsBusy to
            // false.
            SelectedReceiveItem = new sStore_T_ReceiveOrder();
            try
            {
                var items = (await DataStoreReceiveOrder.GetItemsAsync()).Where(s => s.OrderDate.Value.Date == DateTime.Now.Date).ToList<sStore_T_ReceiveOrder>();
                ReceiveItems = new ObservableCollection<sStore_T_ReceiveOrder>();
                foreach (var item in items)
                {
                    if (sStoreAppUserInfo.CurClient.Id == item.IdProductOwner)
                    {
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        ReceiveItems.Add(item);
                    }
                }
                ReceiveItems = new ObservableCollection<sStore_T_ReceiveOrder>(ReceiveItems.OrderByDescending(s => s.OrderDate));
            }
            catch (Exception) { return; }
            finally { IsBusy = false; }
            #endregion
        });

        public ICommand ViewReceiveDetailCommand => new Command(async (e) =>
        {
            // Passes whichever receive order is selected at that moment. Before any selection,
            // this is the blank order created in the constructor or by LoadDataCommand.
            await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReceiveOrDetailView(SelectedReceiveItem));
        });
        public ICommand ViewReturnDetailCommand => new Command(async (e) =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReturnOrDetailView(SelectedReturnItem));
        });

        /// <summary>
        /// Pops the top page of the main navigation stack. Any exception, for example when there is
        /// nothing to pop, is ignored.
        /// </summary>
        public ICommand CloseCommand => new Command(async (object e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception) { }
        });

    }
}
