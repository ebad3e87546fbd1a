/*
 * Backs the client's same-day orders screen: it loads return and receive orders from their data
 * stores, keeps those dated today and owned by the current client, and exposes them newest first
 * through bindable collections. Selected items start as empty placeholder objects and are handed
 * to the detail views by the view-detail commands. The shared IsBusy flag stops the init and load
 * commands from starting while one of them is running, and the close command pops the navigation
 * stack. The assembly attribute registers the class with DependencyService.
 */
using sApp.DependencyServices;
using sApp.Favorite;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using sApp.Models;
using System.Windows.Input;
using sApp.Azures;
using System.Security.Cryptography;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_Client_OrderViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_Client_OrderViewModel : ViewModelBase
    {
        #region creator
        /// <summary>
        /// Gives every selection and list except CurReturnItems a non-null starting value, so
        /// bindings and the detail commands have an object before LoadDataCommand runs; the
        /// services are resolved once here and are null if no implementation is registered.
        /// </summary>
        public JalmeBex_Client_OrderViewModel()
        {
            
            PageTitle = "Hàng giao - nhận trong ngày";
            
            SelectedReceiveItem = new JalmeBex_T_ReceiveOrder();
            ReceiveItems = new ObservableCollection<JalmeBex_T_ReceiveOrder>();
            ReceiveDetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
            
            SelectedReturnItem = new JalmeBex_T_ReturnOrder();
            ReturnItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();           
            ReturnDetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();

            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
        }
        #endregion

        #region PRIVATE_FIELD
        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;        
        #endregion

        #region STRING
        #region PAGETITLE
        private string _pageTitle;
        #endregion

        #endregion

        #region ORTHER  
        /// <summary>
        /// Each store property calls DependencyService.Get on every access and, when nothing is
        /// registered, builds a new concrete store each time, so a fallback store is not shared
        /// between calls.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_User> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_User>>() ?? new JalmeBex_UserDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder> DataStoreReceiveOrder => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder>>() ?? new JalmeBex_ReceiveOrderDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderDetailEx> DataStoreReceiveOrderDetailEx => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderDetailEx>>() ?? new JalmeBex_ReceiveOrderDetailExDataStore();        
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrder> DataStoreReturnOrder => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrder>>() ?? new JalmeBex_ReturnOrderDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrderDetailEx> DataStoreReturnOrderDetailEx => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrderDetailEx>>() ?? new JalmeBex_ReturnOrderDetailExDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList> DataStoreReturnOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList>>() ?? new JalmeBex_ReturnOrderListDataStore();
        #endregion

        #region PROPERTY
        #region STRING
        #region PAGE_TITLE
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }
        #endregion

        #endregion
        #region ITEM
        private JalmeBex_T_ReturnOrder _selectedReturnItem;
        /// <summary>
        /// Set to a new empty order at construction and at the start of every load, so a detail
        /// command always receives an object even when no row was chosen.
        /// </summary>
        public JalmeBex_T_ReturnOrder SelectedReturnItem
        {
            get { return _selectedReturnItem; }
            set
            {
                if (SetProperty(ref _selectedReturnItem, value))
                {
                    RaisePropertyChanged("SelectedReturnItem");
                }
            }
        }
        private JalmeBex_T_ReceiveOrder _selectedReceiveItem;
        public JalmeBex_T_ReceiveOrder SelectedReceiveItem
        {
            get { return _selectedReceiveItem; }
            set
            {
                if (SetProperty(ref _selectedReceiveItem, value))
                {
                    RaisePropertyChanged("SelectedReceiveItem");
                }
            }
        }



        #endregion
        #region LIST
        private ObservableCollection<JalmeBex_T_ReturnOrder> _returnItems;
        public ObservableCollection<JalmeBex_T_ReturnOrder> ReturnItems
        {
            get { return _returnItems; }
            set
            {
                if (SetProperty(ref _returnItems, value))
                {
                    RaisePropertyChanged("ReturnItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_ReceiveOrder> _receiveItems;
        public ObservableCollection<JalmeBex_T_ReceiveOrder> ReceiveItems
        {
            get { return _receiveItems; }
            set
            {
                if (SetProperty(ref _receiveItems, value))
                {
                    RaisePropertyChanged("ReceiveItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_ReturnOrderDetailEx> _returnDetailItems;
        public ObservableCollection<JalmeBex_T_ReturnOrderDetailEx> ReturnDetailItems
        {
            get { return _returnDetailItems; }
            set
            {
                if (SetProperty(ref _returnDetailItems, value))
                {
                    RaisePropertyChanged("ReturnDetailItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx> _receiveDetailItems;
        public ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx> ReceiveDetailItems
        {
            get { return _receiveDetailItems; }
            set
            {
                if (SetProperty(ref _receiveDetailItems, value))
                {
                    RaisePropertyChanged("ReceiveDetailItems");
                }
            }
        }
        /// <summary>
        /// Not set by the constructor, so it stays null until something assigns it.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ReturnOrder> _curReturnItems;
        public ObservableCollection<JalmeBex_T_ReturnOrder> CurReturnItems
        {
            get { return _curReturnItems; }
            set
            {
                if (SetProperty(ref _curReturnItems, value))
                {
                    RaisePropertyChanged("CurReturnItems");
                }
            }
        }
        #endregion
        #endregion
        #region command
        /// <summary>
        /// Only sets the page title; the IsBusy check makes a call that arrives while an init or
        /// load is running return at once, and finally clears IsBusy whether or not the body
        /// throws.
        /// </summary>
        public ICommand InitOrderCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        PageTitle = "Đặt đơn hàng bán";                        
                        return;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Runs two phases in order, return orders then receive orders, each in its own try/catch;
        /// the return phase's catch does not return, so a failure there still lets the receive
        /// phase run.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    //==Load Return
                    SelectedReturnItem = new JalmeBex_T_ReturnOrder();
                    try
                    {
                        // The date filter and ToList run before ReturnItems is replaced, so an
                        // order with no OrderDate makes Value throw and ends the phase with the
                        // previous list still shown. Only orders whose OrderDate falls on today's
                        // local date are kept: with Now at 10:00, orders at 00:05 and 23:50 today
                        // both pass while one at 23:59 the day before does not.
                        var ee = (await DataStoreReturnOrder.GetItemsAsync()).Where(s => s.OrderDate.Value.Date == DateTime.Now.Date).ToList();
                        //==Update UI
                        ReturnItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                        // The collection is filled and then rebuilt sorted by OrderDate
                        // descending, so orders at 09:00, 14:30 and 11:15 end up as 14:30, 11:15,
                        // 09:00; assigning the new instance raises one change for the sorted list.
                        foreach (var item in ee)
                        {
                            // Keeps only orders whose IdProductOwner matches the current client's
                            // Id, and resets ChosenColor and IsDisplayExtra on each kept order to
                            // their starting display values before adding it.
                            if (JalmeBexAppUserInfo.CurClient.Id == item.IdProductOwner)
                            {
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                ReturnItems.Add(item);
                            }
                        }
                        //==Refresh
                        ReturnItems = new ObservableCollection<JalmeBex_T_ReturnOrder>(ReturnItems.OrderByDescending(s => s.OrderDate));
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                    }
                    finally
                    {
                        // IsBusy is cleared here, before the receive phase starts, so the busy
                        // check no longer blocks another run while receive orders are loading.
                        IsBusy = false;
                    }
                    //==Load Receive
                    SelectedReceiveItem = new JalmeBex_T_ReceiveOrder();
                    try
                    {
                        // Same date filter, ownership check and newest-first rebuild as the return
                        // phase, applied to receive orders; a throwing filter leaves the previous
                        // ReceiveItems in place.
                        var ee = (await DataStoreReceiveOrder.GetItemsAsync()).Where(s => s.OrderDate.Value.Date == DateTime.Now.Date).ToList();
                        //==Update UI
                        ReceiveItems = new ObservableCollection<JalmeBex_T_ReceiveOrder>();
                        foreach (var item in ee)
                        {
                            // If CurClient is null this comparison throws on the first order, and
                            // the catch leaves ReceiveItems as the new collection built so far.
                            if (JalmeBexAppUserInfo.CurClient.Id == item.IdProductOwner)
                            {
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                ReceiveItems.Add(item);
                            }
                        }
                        //==Refresh
                        ReceiveItems = new ObservableCollection<JalmeBex_T_ReceiveOrder>(ReceiveItems.OrderByDescending(s => s.OrderDate));
                        //==End
                        return;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }
        /// <summary>
        /// Navigates with whatever SelectedReceiveItem holds when the command runs; with no
        /// selection that is the empty order set at construction or at the start of the last load.
        /// Navigation here is not wrapped in try/catch.
        /// </summary>
        public ICommand ViewReceiveDetailCommand => new Command(async e =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_Client_ReceiveOrDetailView(SelectedReceiveItem));
        });
        /// <summary>
        /// Same as the receive detail command, passing SelectedReturnItem to the return order
        /// detail view.
        /// </summary>
        public ICommand ViewReturnDetailCommand => new Command(async e =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_Client_ReturnOrderDetailView(SelectedReturnItem));
        });
        public ICommand CloseCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // PopAsync is awaited, so errors raised during the pop reach the catch and
                        // are discarded.
                        await Application.Current.MainPage.Navigation.PopAsync();
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    finally
                    {

                    }
                });
            }
        }
        #endregion

    }
}
