/*
 * Loads sale orders from a data store and exposes them as Items for a list page. When the user's
 * UserGroup contains "Khách hàng", only that customer's orders are kept. LoadCommand branches on
 * PageTitle and keeps the full loaded set in CurItems, so ChooseStatusCommand can filter Items by
 * status without reloading. Navigation commands copy SelectedItem into Item and open a client or a
 * shop page depending on the user group. IsBusy stops the load, save and delete commands from
 * overlapping, and TotalQuantity is recomputed whenever Items changes; the assembly attribute
 * registers the class with DependencyService.
 */
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Client_SaleOrderListViewModel))]

namespace sApp.ViewModels
{
    public class sShop_Client_SaleOrderListViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read asks DependencyService first; when nothing is registered, every read builds a
        /// fresh sShop_SaleOrderDataStore, so two reads need not give the same instance.
        /// </summary>
        public sShop_IDataStore<sShop_V_SaleOrder> DataStore => DependencyService.Get<sShop_IDataStore<sShop_V_SaleOrder>>() ?? new sShop_SaleOrderDataStore();
        /// <summary>
        /// Used only by DeleteCommand, which deletes through this store by the selected order's Id
        /// rather than through DataStore.
        /// </summary>
        public sShop_IDataStore<sShop_T_SaleList> DataStoreSaleList => DependencyService.Get<sShop_IDataStore<sShop_T_SaleList>>() ?? new sShop_SaleListDataStore();
        /// <summary>
        /// Supplies the statuses that LoadCommand turns into filter choices on the tracking page.
        /// </summary>
        public sShop_IDataStore<sShop_T_OrderStatus> DataStoreOrderStatus => DependencyService.Get<sShop_IDataStore<sShop_T_OrderStatus>>() ?? new sShop_OrderStatusDataStore();

        /// <summary>
        /// Resolved once in the constructor; GotoCartCommand switches tabs through it and throws if
        /// it was not resolved.
        /// </summary>
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }

        bool _isFirstLoad;
        /// <summary>
        /// Set true only after a load's try block finishes without an exception; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsFirstLoad { get { return _isFirstLoad; } set { if (SetProperty(ref _isFirstLoad, value)) RaisePropertyChanged(nameof(IsFirstLoad)); } }
        string _pageTitle;
        public string PageTitle { get { return _pageTitle; } set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged(nameof(PageTitle)); } }
        string _command;
        /// <summary>
        /// Holds a string naming the current action. SaveCommand acts only on "Add" or "Edit"; the
        /// navigation commands store other values.
        /// </summary>
        public string Command { get { return _command; } set { if (SetProperty(ref _command, value)) RaisePropertyChanged(nameof(Command)); } }
        string _tagQuantity;
        public string TagQuantity { get { return _tagQuantity; } set { if (SetProperty(ref _tagQuantity, value)) RaisePropertyChanged(nameof(TagQuantity)); } }
        string _tagCount;
        public string TagCount { get { return _tagCount; } set { if (SetProperty(ref _tagCount, value)) RaisePropertyChanged(nameof(TagCount)); } }
        sShop_V_SaleOrder _item;
        public sShop_V_SaleOrder Item { get { return _item; } set { if (SetProperty(ref _item, value)) RaisePropertyChanged(nameof(Item)); } }
        sShop_V_SaleOrder _selectedItem;
        /// <summary>
        /// Seeded with an empty order in the constructor, so commands that read SelectedItem before
        /// the user picks a row get an empty object, not null.
        /// </summary>
        public sShop_V_SaleOrder SelectedItem { get { return _selectedItem; } set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged(nameof(SelectedItem)); } }
        ObservableCollection<sShop_V_SaleOrder> _items;
        /// <summary>
        /// The filtered, sorted view bound to the list. Loads and filters assign a new collection
        /// instead of reordering in place, so bindings receive a property change.
        /// </summary>
        public ObservableCollection<sShop_V_SaleOrder> Items { get { return _items; } set { if (SetProperty(ref _items, value)) RaisePropertyChanged(nameof(Items)); } }
        ObservableCollection<sShop_V_SaleOrder> _curItems;
        /// <summary>
        /// Unfiltered snapshot from the last load. ChooseStatusCommand always filters from here, so
        /// Items can be narrowed to another status and widened again without a new fetch.
        /// </summary>
        public ObservableCollection<sShop_V_SaleOrder> CurItems { get { return _curItems; } set { if (SetProperty(ref _curItems, value)) RaisePropertyChanged(nameof(CurItems)); } }
        string _totalQuantity;
        public string TotalQuantity { get { return _totalQuantity; } set { if (SetProperty(ref _totalQuantity, value)) RaisePropertyChanged(nameof(TotalQuantity)); } }
        long _idOrderStatus;
        sShop_T_OrderStatus _selectOrderStatus;
        public sShop_T_OrderStatus SelectedOrderStatus { get { return _selectOrderStatus; } set { if (SetProperty(ref _selectOrderStatus, value)) RaisePropertyChanged(nameof(SelectedOrderStatus)); } }
        ObservableCollection<sShop_T_OrderStatus> _orderStatusItems;
        public ObservableCollection<sShop_T_OrderStatus> OrderStatusItems { get { return _orderStatusItems; } set { if (SetProperty(ref _orderStatusItems, value)) RaisePropertyChanged(nameof(OrderStatusItems)); } }
        /// <summary>
        /// Collections are created here because LoadCommand calls Items.Clear() and
        /// OrderStatusItems.Clear() and would throw on null.
        /// </summary>
        public sShop_Client_SaleOrderListViewModel()
        {
            Item = new sShop_V_SaleOrder();
            SelectedItem = new sShop_V_SaleOrder();
            Items = new ObservableCollection<sShop_V_SaleOrder>();
            OrderStatusItems = new ObservableCollection<sShop_T_OrderStatus>();
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// The parameter must be a non-null sShop_T_OrderStatus, and CurItems must already be
        /// filled by a load; there is no try block here.
        /// </summary>
        public ICommand ChooseStatusCommand =>
            new Xamarin.Forms.Command(e =>
            {
                var item = e as sShop_T_OrderStatus;
                SelectedOrderStatus = item;
                // Only statuses whose Id matches the chosen one end up with IsChosen true;
                // ChosenColor changes together with it so the bound status buttons repaint.
                foreach (var status in OrderStatusItems)
                {
                    if (status.Id != item.Id)
                    {
                        status.IsChosen = false;
                        status.ChosenColor = "White";
                    }
                    else
                    {
                        status.IsChosen = true;
                        status.ChosenColor = "LightSalmon";
                    }
                }
                // Example: if CurItems holds orders with IdOrderStatus 1, 2 and 2 and status 2 is
                // chosen, Items becomes those two orders sorted by OrderDateEx in descending
                // order.
                var sorted = CurItems.Where(x => x.IdOrderStatus == item.Id).OrderByDescending(x => x.OrderDateEx);
                Items = new ObservableCollection<sShop_V_SaleOrder>(sorted);
                // The count is turned into a string and then formatted by
                // UString.ConvertToVNNumber with 0 as the second argument; the same pattern
                // follows every change to Items.
                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
            });

        /// <summary>
        /// Fetches every order, keeps the current customer's orders when needed, then fills Items
        /// according to which of two exact PageTitle values is set.
        /// </summary>
        public ICommand LoadCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                // A second tap during a running load is ignored rather than queued.
                if (IsBusy)
                    return;
                IsBusy = true;
                try
                {
                    // Items is cleared here and refilled, and later replaced by a new sorted
                    // collection within the same branch.
                    Items.Clear();
                    var orders = new List<sShop_V_SaleOrder>();
                    // Contains is a substring test, so any group name that includes this phrase
                    // limits the list to orders whose IdCustomer matches the current user.
                    if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                        orders = (await DataStore.GetItemsAsync()).Where(x => x.IdCustomer == sShopAppUserInfo.CurUser.IdCustomer).ToList();
                    else
                        orders = (await DataStore.GetItemsAsync()).ToList();

                    // Any other title loads nothing: Items stays empty after the Clear above, yet
                    // IsFirstLoad is still set to true.
                    if (PageTitle == "THEO DÕI ĐƠN HÀNG")
                    {
                        foreach (var order in orders)
                        {
                            // TotalAmountEx is filled here from TotalAmount as the display string
                            // for each order.
                            order.TotalAmountEx = UString.ConvertToVNNumber(order.TotalAmount.ToString(), 0);
                            Items.Add(order);
                        }
                        OrderStatusItems.Clear();
                        foreach (var status in await DataStoreOrderStatus.GetItemsAsync())
                        {
                            // The status with Id 1 is pre-chosen and becomes SelectedOrderStatus,
                            // matching the IdOrderStatus == 1 filter below; other statuses keep
                            // the IsChosen value they came with from the store.
                            if (status.Id == 1)
                            {
                                status.IsChosen = true;
                                SelectedOrderStatus = status;
                            }
                            status.ChosenColor = status.IsChosen == true ? "LightSalmon" : "White";
                            OrderStatusItems.Add(status);
                        }
                        // The snapshot must be taken after Items holds every order and before
                        // Items is narrowed, or status filtering would only see the narrowed list.
                        CurItems = new ObservableCollection<sShop_V_SaleOrder>(Items);
                        var sorted = CurItems.Where(x => x.IdOrderStatus == 1).OrderByDescending(x => x.OrderDateEx);
                        Items = new ObservableCollection<sShop_V_SaleOrder>(sorted);
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                    }
                    else if (PageTitle == "LỊCH SỬ ĐẶT HÀNG")
                    {
                        // History keeps only orders with IdOrderStatus 3, so CurItems here holds
                        // no other status.
                        foreach (var order in orders)
                        {
                            if (order.IdOrderStatus == 3)
                            {
                                order.TotalAmountEx = UString.ConvertToVNNumber(order.TotalAmount.ToString(), 0);
                                Items.Add(order);
                            }
                        }
                        CurItems = new ObservableCollection<sShop_V_SaleOrder>(Items);
                        var sorted = CurItems.OrderByDescending(x => x.OrderDateEx);
                        Items = new ObservableCollection<sShop_V_SaleOrder>(sorted);
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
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
            });

        /// <summary>
        /// Works like the history branch of LoadCommand but ignores PageTitle, keeps only
        /// IdOrderStatus 1 and does not load the status list.
        /// </summary>
        public ICommand LoadConfirmedOrderCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                try
                {
                    Items.Clear();
                    var orders = new List<sShop_V_SaleOrder>();
                    if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                        orders = (await DataStore.GetItemsAsync()).Where(x => x.IdCustomer == sShopAppUserInfo.CurUser.IdCustomer).ToList();
                    else
                        orders = (await DataStore.GetItemsAsync()).ToList();

                    foreach (var order in orders)
                    {
                        if (order.IdOrderStatus == 1)
                        {
                            order.TotalAmountEx = UString.ConvertToVNNumber(order.TotalAmount.ToString(), 0);
                            Items.Add(order);
                        }
                    }
                    CurItems = new ObservableCollection<sShop_V_SaleOrder>(Items);
                    var sorted = CurItems.OrderByDescending(x => x.OrderDateEx);
                    Items = new ObservableCollection<sShop_V_SaleOrder>(sorted);
                    TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                    IsFirstLoad = true;
                }
                catch (Exception)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// The Command value set here matches neither branch of SaveCommand. Only the client add
        /// page receives that value; the shop add page gets no arguments.
        /// </summary>
        public ICommand AddCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                try
                {
                    Command = "Client_AddSaleOrder_Ex";
                    // Item and SelectedItem point to the same object after this, so edits made
                    // through one show through the other.
                    Item = SelectedItem;
                    if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderAddView(Command));
                        return;
                    }
                    await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderAddView());
                }
                catch (Exception)
                {
                }
            });

        /// <summary>
        /// Customers get sShop_Client_SaleOrderViewView; every other group gets the shop edit page,
        /// with the same Item.
        /// </summary>
        public ICommand ViewCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                try
                {
                    Command = "ViewSaleOrder";
                    Item = SelectedItem;
                    if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderViewView(Item));
                        return;
                    }
                    await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderEditView(Item));
                }
                catch (Exception)
                {
                }
            });

        /// <summary>
        /// The block tests SelectedOrderStatus, the status chosen in the filter, not
        /// SelectedItem.IdOrderStatus, so it applies only when status 3 is the selected filter.
        /// </summary>
        public ICommand EditCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                try
                {
                    if (SelectedOrderStatus?.Id == 3)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Đơn hàng đã nhận không thể điều chỉnh", "Đóng");
                        return;
                    }
                    Command = "Client_EditSaleOrder";
                    Item = SelectedItem;
                    if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderEditView(Item));
                        return;
                    }
                    await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderEditView(Item));
                }
                catch (Exception)
                {
                }
            });

        public ICommand GotoCartCommand =>
            new Xamarin.Forms.Command(e =>
            {
                VmsShop_TransTabbedPageViewModel.TabIndex = 1;
                VmsShop_TransTabbedPageViewModel.GoToTab();
            });

        public ICommand ShipCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                try
                {
                    Command = "Ship";
                    Item = SelectedItem;
                    // Latitude and Longtitude are strings parsed with double.Parse under the
                    // current culture; an empty or badly formatted value throws, and the catch
                    // ends the command before the map opens.
                    var location = new Location(double.Parse(Item.Latitude), double.Parse(Item.Longtitude));
                    // NavigationMode.None opens the map at the customer's point without starting
                    // turn-by-turn directions.
                    var options = new MapLaunchOptions { Name = Item.Customer, NavigationMode = NavigationMode.None };
                    await Map.OpenAsync(location, options);
                }
                catch (Exception)
                {
                }
            });

        /// <summary>
        /// Acts on Item according to Command: "Add" appends the store's returned order and pops the
        /// page only when that order is non-null; "Edit" pops only when UpdateItemAsync returns
        /// true.
        /// </summary>
        public ICommand SaveCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                try
                {
                    if (Command == "Add")
                    {
                        var added = await DataStore.AddItemAsync(Item);
                        if (added != null)
                        {
                            Items.Add(added);
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                    }
                    else if (Command == "Edit")
                    {
                        if (await DataStore.UpdateItemAsync(Item))
                        {
                            await Application.Current.MainPage.Navigation.PopAsync();
                            var item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                            item = Item;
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
            });

        /// <summary>
        /// Blocked when status 3 is the chosen filter. Both dialogs run before the IsBusy check, so
        /// the user can answer the prompt and still see nothing happen while a load is running.
        /// </summary>
        public ICommand DeleteCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                if (SelectedOrderStatus?.Id == 3)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Đơn hàng đã nhận không thể hủy", "Đóng");
                    return;
                }
                var answer = await Application.Current.MainPage.DisplayAlert("Thông báo", "Bạn có muốn hủy đơn hàng?", "Đồng ý", "Không đồng ý");
                if (!answer)
                    return;
                if (IsBusy)
                    return;
                IsBusy = true;
                try
                {
                    // Removal from Items and CurItems is by reference, so SelectedItem must be the
                    // same object that the lists hold, as it is when it comes from the list's
                    // selection.
                    if (await DataStoreSaleList.DeleteItemAsync(SelectedItem.Id))
                    {
                        Items.Remove(SelectedItem);
                        // The cancelled order is also removed from CurItems, so the status
                        // filter still chooses among all other loaded orders.
                        CurItems?.Remove(SelectedItem);
                    }
                    // Recomputed even when the store reports the delete failed; in that case the
                    // count does not change.
                    TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                }
                catch (Exception)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// Pops the current page off the main navigation stack.
        /// </summary>
        public ICommand CloseCommand =>
            new Xamarin.Forms.Command(async e =>
            {
                try
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                catch (Exception)
                {
                }
            });

        Guid _id;
        HttpClient _httpClient;
        IDisposable _messageSubscription;
        private async void AzureMakeOrderMessageReceived(AzureMakeOrderMessage newMessage)
        {
        }
        /// <summary>
        /// The message is serialized with Newtonsoft.Json and posted as a StringContent body, which
        /// defaults to text/plain with UTF-8 encoding.
        /// </summary>
        public void Send(AzureMakeOrderMessage message)
        {
            _httpClient = new HttpClient();
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(message);

            _httpClient.PostAsync("https://signal-functions.example/api/SendMessage",
          new StringContent(json));
        }

        public ICommand RequestPaymentCommand =>
            new Xamarin.Forms.Command(e =>
            {
                // Only orders with both IdCustomer and IdTable set can request payment.
                if (SelectedItem?.IdCustomer == null || SelectedItem.IdTable == null)
                    return;
                // IdCustomer.Value and IdTable.Value are read only after the null checks above, so
                // they cannot throw here; Timestamp is local time with its offset.
                var m = new AzureMakeOrderMessage()
                {
                    IdOrder = SelectedItem.Id,
                    IdCustomer = SelectedItem.IdCustomer.Value,
                    IdTable = SelectedItem.IdTable.Value,
                    PartnerName = SelectedItem.Customer,
                    TagArray = "",
                    Action = "RequestPayment",
                    Timestamp = DateTimeOffset.Now
                };
                Send(m);
            });
    }
}
