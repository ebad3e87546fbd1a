/*
 * Loads sale orders from a data store and exposes them for binding as a list, a count and a set of
 * status filters. When the user group contains "Khách hàng", only orders whose IdCustomer matches
 * the current user are kept. LoadCommand and LoadConfirmedOrderCommand put the loaded set in
 * CurItems and the visible, date-sorted subset in Items. ChooseStatusCommand rebuilds Items from
 * CurItems, so a load has to run first. Row commands copy SelectedItem into Item and set the
 * Command string before they navigate, and SaveCommand branches on that string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using sApp.Models;
using sApp.Views;
using sApp.Favorite;
using sApp.Azures;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Shop_SaleOrderListViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Quanly don dat hang
    /// </summary>
    public class sShop_Shop_SaleOrderListViewModel : ViewModelBase
    {
        /// <summary>
        /// Lan dau chay
        /// </summary>
        private bool _isFirstLoad;
        /// <summary>
        /// Set to true at the end of LoadCommand and LoadConfirmedOrderCommand when they finish
        /// without an exception; nothing in this class sets it back to false.
        /// </summary>
        public bool IsFirstLoad
        {
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    this.RaisePropertyChanged("IsFirstLoad");
                }
            }
            get => _isFirstLoad;
        }

        /// <summary>
        /// Tựa trang
        /// </summary>
        private string _pageTitle;
        /// <summary>
        /// Selects the load mode. LoadCommand compares it with exactly "THEO DÕI ĐƠN HÀNG" or "LỊCH
        /// SỬ ĐẶT HÀNG", so any other text, including null, leaves Items empty after the load.
        /// </summary>
        public string PageTitle
        {
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    this.RaisePropertyChanged("PageTitle");
                }
            }
            get => _pageTitle;
        }

        /// <summary>
        /// Tu dong nhap
        /// </summary>
        private string _command;
        /// <summary>
        /// String key for the current action. AddCommand, ViewCommand, EditCommand and ShipCommand
        /// set it, AddCommand passes it to the customer add view, and SaveCommand switches on it.
        /// </summary>
        public string Command
        {
            set
            {
                if (SetProperty(ref _command, value))
                {
                    this.RaisePropertyChanged("Command");
                }
            }
            get => _command;
        }

        /// <summary>
        /// So luong the
        /// </summary>
        private string _tagQuantity;
        public string TagQuantity
        {
            set
            {
                if (SetProperty(ref _tagQuantity, value))
                {
                    this.RaisePropertyChanged("TagQuantity");
                }
            }
            get => _tagQuantity;
        }

        /// <summary>
        /// Tong so luong
        /// </summary>
        private string _totalQuantity;
        /// <summary>
        /// Number of orders in Items, formatted by UString.ConvertToVNNumber with 0 as its second
        /// argument. It is recomputed after each load, each status choice and each delete.
        /// </summary>
        public string TotalQuantity
        {
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                {
                    this.RaisePropertyChanged("TotalQuantity");
                }
            }
            get => _totalQuantity;
        }

        /// <summary>
        /// So luong the
        /// </summary>
        private string _tagCount;
        public string TagCount
        {
            set
            {
                if (SetProperty(ref _tagCount, value))
                {
                    this.RaisePropertyChanged("TagCount");
                }
            }
            get => _tagCount;
        }

        /// <summary>
        /// Item
        /// </summary>
        private sShop_V_SaleOrder _item;
        /// <summary>
        /// Working order for navigation and saving. The row commands assign SelectedItem to it
        /// before they navigate, and SaveCommand sends it to the data store.
        /// </summary>
        public sShop_V_SaleOrder Item
        {
            set
            {
                if (SetProperty(ref _item, value))
                {
                    this.RaisePropertyChanged("Item");
                }
            }
            get => _item;
        }

        /// <summary>
        /// Item đã chọn
        /// </summary>
        private sShop_V_SaleOrder _selectedItem;
        /// <summary>
        /// Row picked in the list. The constructor starts it as an empty order, and ViewCommand,
        /// EditCommand, ShipCommand, DeleteCommand and RequestPaymentCommand all read from it.
        /// </summary>
        public sShop_V_SaleOrder SelectedItem
        {
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    this.RaisePropertyChanged("SelectedItem");
                }
            }
            get => _selectedItem;
        }

        /// <summary>
        /// Item
        /// </summary>
        private ObservableCollection<sShop_V_SaleOrder> _items;
        /// <summary>
        /// The visible list. Loads and ChooseStatusCommand replace it with a new collection rather
        /// than editing it in place, so bindings see a change of the whole property.
        /// </summary>
        public ObservableCollection<sShop_V_SaleOrder> Items
        {
            set
            {
                if (SetProperty(ref _items, value))
                {
                    this.RaisePropertyChanged("Items");
                }
            }
            get => _items;
        }

        /// <summary>
        /// Item
        /// </summary>
        private ObservableCollection<sShop_V_SaleOrder> _curItems;
        /// <summary>
        /// Set of orders from the last load, before any status filter. ChooseStatusCommand filters
        /// from it, so switching status needs no reload. It stays null until a load reaches the
        /// point where it is assigned.
        /// </summary>
        public ObservableCollection<sShop_V_SaleOrder> CurItems
        {
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    this.RaisePropertyChanged("CurItems");
                }
            }
            get => _curItems;
        }

        /// <summary>
        /// Trang thai select
        /// </summary>
        private long _idOrderStatus;

        /// <summary>
        /// Trang thai select
        /// </summary>
        private sShop_T_OrderStatus _selectOrderStatus;
        /// <summary>
        /// Status chosen through ChooseStatusCommand; EditCommand and DeleteCommand refuse to act
        /// while its Id is 3. LoadCommand marks status 1 as chosen in OrderStatusItems but does not
        /// set this property.
        /// </summary>
        public sShop_T_OrderStatus SelectedOrderStatus
        {
            set
            {
                if (SetProperty(ref _selectOrderStatus, value))
                {
                    this.RaisePropertyChanged("SelectedOrderStatus");
                }
            }
            get => _selectOrderStatus;
        }

        /// <summary>
        /// Trang thai don hang
        /// </summary>
        private ObservableCollection<sShop_T_OrderStatus> _orderStatusItems;
        /// <summary>
        /// Statuses shown as filter choices. Each one carries IsChosen and ChosenColor, which
        /// LoadCommand sets first and ChooseStatusCommand later keeps in step with the choice.
        /// </summary>
        public ObservableCollection<sShop_T_OrderStatus> OrderStatusItems
        {
            set
            {
                if (SetProperty(ref _orderStatusItems, value))
                {
                    this.RaisePropertyChanged("OrderStatusItems");
                }
            }
            get => _orderStatusItems;
        }

        /// <summary>
        /// Khoi tao
        /// </summary>
        public sShop_Shop_SaleOrderListViewModel()
        {
            // The collections are created here so that LoadCommand can call Items.Clear and
            // OrderStatusItems.Clear on its first run.
            Item = new sShop_V_SaleOrder();
            SelectedItem = new sShop_V_SaleOrder();
            Items = new ObservableCollection<sShop_V_SaleOrder>();
            OrderStatusItems = new ObservableCollection<sShop_T_OrderStatus>();
            // The tabbed page view model is resolved once here; AddCommand and GotoCartCommand
            // switch its tabs.
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// View model cho hinh thuc giao dich
        /// </summary>
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }

        /// <summary>
        /// Data Store of SaleOrder
        /// </summary>
        public sShop_IDataStore<sShop_V_SaleOrder> DataStore => DependencyService.Get<sShop_IDataStore<sShop_V_SaleOrder>>() ?? new sShop_SaleOrderDataStore();

        /// <summary>
        /// Data Store of SaleList
        /// </summary>
        public sShop_IDataStore<sShop_T_SaleList> DataStoreSaleList => DependencyService.Get<sShop_IDataStore<sShop_T_SaleList>>() ?? new sShop_SaleListDataStore();

        /// <summary>
        /// Data Store of OrderStatus
        /// </summary>
        public sShop_IDataStore<sShop_T_OrderStatus> DataStoreOrderStatus => DependencyService.Get<sShop_IDataStore<sShop_T_OrderStatus>>() ?? new sShop_OrderStatusDataStore();

        /// <summary>
        /// Thiết lập trạng thái đơn hàng
        /// </summary>
        public ICommand ChooseStatusCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The command parameter is expected to be a sShop_T_OrderStatus; the as cast
                    // yields null for any other type.
                    sShop_T_OrderStatus tmpSItem = e as sShop_T_OrderStatus;
                    SelectedOrderStatus = tmpSItem;
                    //Chon don hang theo trang thai
                    var oc1 = OrderStatusItems.All(c =>
                    {
                        // All is used only to visit every status. The predicate always returns
                        // true, so All never stops early. Example: with statuses 1, 2 and 3 and
                        // choice 2, status 2 becomes LightSalmon while 1 and 3 become White.
                        if (c.Id != tmpSItem.Id)
                        {
                            c.IsChosen = false;
                            c.ChosenColor = "White";
                        }
                        else
                        {
                            c.IsChosen = true;
                            c.ChosenColor = "LightSalmon";
                        }
                        return true;
                    });

                    // Filters the loaded set by the chosen status and sorts it newest OrderDateEx
                    // first. Task.FromResult completes at once, and the query itself runs when the
                    // next line builds the new collection.
                    var reOrders2 = await Task.FromResult(CurItems.Where(x => x.IdOrderStatus == tmpSItem.Id).OrderByDescending(x => x.OrderDateEx));
                    Items = new ObservableCollection<sShop_V_SaleOrder>(reOrders2);
                    TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                });
            }
        }

        /// <summary>
        /// Loading all
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // IsBusy makes a second call return at once while a load is running. The
                    // finally block clears it even when the load throws.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // The old list is cleared first because both branches below append to
                        // Items before they replace it.
                        Items.Clear();
                        List<sShop_V_SaleOrder> lst = new List<sShop_V_SaleOrder>();
                        // A group containing "Khách hàng" sees only orders whose IdCustomer equals
                        // the current user's; any other group gets every order from the store.
                        if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                            lst = (await DataStore.GetItemsAsync()).Where(x => x.IdCustomer == sShopAppUserInfo.CurUser.IdCustomer).ToList();
                        else
                            lst = (await DataStore.GetItemsAsync()).ToList();

                        if (PageTitle == "THEO DÕI ĐƠN HÀNG")
                        {
                            // The tracking branch keeps every loaded order and fills its
                            // TotalAmountEx display string. It then loads the statuses and narrows
                            // the list to status 1.
                            foreach (sShop_V_SaleOrder rS in lst)
                            {
                                rS.TotalAmountEx = UString.ConvertToVNNumber(rS.TotalAmount.ToString(), 0);
                                Items.Add(rS);
                            }

                            OrderStatusItems.Clear();
                            var re = await DataStoreOrderStatus.GetItemsAsync();
                            foreach (var rS in re)
                            {
                                // Status Id 1 is marked chosen to match the status 1 filter
                                // applied below. The colour then follows IsChosen as it stands, so
                                // a status that arrives with IsChosen already true is also
                                // highlighted.
                                if (rS.Id == 1)
                                    rS.IsChosen = true;
                                rS.ChosenColor = (rS.IsChosen == true) ? "LightSalmon" : "White";
                                OrderStatusItems.Add(rS);
                            }

                            // CurItems copies all loaded orders before Items is narrowed, so
                            // ChooseStatusCommand can pick any status later. Example: 10 orders, 4
                            // of them with status 1, give CurItems 10 entries, Items 4 and a
                            // TotalQuantity built from 4.
                            CurItems = new ObservableCollection<sShop_V_SaleOrder>(Items);
                            var reOrders = await Task.FromResult(CurItems.Where(x => x.IdOrderStatus == 1).OrderByDescending(x => x.OrderDateEx));
                            Items = new ObservableCollection<sShop_V_SaleOrder>(reOrders);
                            TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                        }
                        else if (PageTitle == "LỊCH SỬ ĐẶT HÀNG")
                        {
                            // The history branch keeps only orders with IdOrderStatus 3, so
                            // CurItems holds just those, and no status list is loaded.
                            foreach (sShop_V_SaleOrder rS in lst)
                            {
                                if (rS.IdOrderStatus == 3)
                                {
                                    rS.TotalAmountEx = UString.ConvertToVNNumber(rS.TotalAmount.ToString(), 0);
                                    Items.Add(rS);
                                }
                            }
                            CurItems = new ObservableCollection<sShop_V_SaleOrder>(Items);
                            var reOrders = await Task.FromResult(CurItems.OrderByDescending(x => x.OrderDateEx));
                            Items = new ObservableCollection<sShop_V_SaleOrder>(reOrders);
                            TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                        }

                        // Reached for both titles and also for any other title, in which case
                        // Items stays empty and TotalQuantity keeps its old value.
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
            }
        }

        /// <summary>
        /// Loading confirmed orders
        /// </summary>
        public ICommand LoadConfirmedOrderCommand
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
                        Items.Clear();
                        List<sShop_V_SaleOrder> lst = new List<sShop_V_SaleOrder>();
                        if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                            lst = (await DataStore.GetItemsAsync()).Where(x => x.IdCustomer == sShopAppUserInfo.CurUser.IdCustomer).ToList();
                        else
                            lst = (await DataStore.GetItemsAsync()).ToList();

                        // Keeps only status 1 orders whatever PageTitle is, and fills
                        // TotalAmountEx for them. Unlike LoadCommand, it does not touch
                        // OrderStatusItems.
                        foreach (sShop_V_SaleOrder rS in lst)
                        {
                            if (rS.IdOrderStatus == 1)
                            {
                                rS.TotalAmountEx = UString.ConvertToVNNumber(rS.TotalAmount.ToString(), 0);
                                Items.Add(rS);
                            }
                        }
                        // CurItems holds the same status 1 set here, so a later
                        // ChooseStatusCommand for any other status finds no orders.
                        CurItems = new ObservableCollection<sShop_V_SaleOrder>(Items);
                        var reOrders = await Task.FromResult(CurItems.OrderByDescending(x => x.OrderDateEx));
                        Items = new ObservableCollection<sShop_V_SaleOrder>(reOrders);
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
            }
        }

        /// <summary>
        /// Add SaleOrder
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        Command = "Shop_AddSaleOrder_Ex";
                        Item = SelectedItem;
                        // The group checks run in order and the first Contains match wins; a group
                        // that matches none of the three strings does nothing. Only the customer
                        // branch passes the "Shop_AddSaleOrder_Ex" key to the add view.
                        if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng")) //Customer
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderAddView(Command));
                        }
                        else if (sShopAppUserInfo.CurUser.UserGroup.Contains("Nhân viên đặt món"))
                        {
                            // For this group the tabbed page switches to tab 1 instead of pushing
                            // a new page.
                            VmsShop_TransTabbedPageViewModel.GoToTab(1);
                        }
                        else if (sShopAppUserInfo.CurUser.UserGroup.Contains("Quản trị hệ thống"))
                        {
                            // For this group the add view is pushed with no command argument.
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderAddView());
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// View SaleOrder
        /// </summary>
        public ICommand ViewCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        Command = "ViewSaleOrder";
                        Item = SelectedItem;
                        // Customers get the client view; every other group gets the shop view.
                        // Both are built with Item.
                        if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng")) //Customer
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderViewView(Item));
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderViewView(Item));
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Edit SaleOrder
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // This checks the status filter chosen through ChooseStatusCommand, not
                        // the selected order's own IdOrderStatus. When no filter has been chosen,
                        // the null-conditional yields null, which is not 3, so editing goes ahead.
                        if (SelectedOrderStatus?.Id == 3)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Đơn hàng đã nhận không thể điều chỉnh", "Đóng");
                            return;
                        }
                        Command = "Client_EditSaleOrder";
                        Item = SelectedItem;
                        // Only the customer branch opens the client edit view; both other branches
                        // open the same shop edit view.
                        if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng")) //Customer
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Client_SaleOrderEditView(Item));
                        }
                        else if (sShopAppUserInfo.CurUser.UserGroup.Contains("Nhân viên đặt món")) //Employ
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderEditView(Item));
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderEditView(Item));
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Go to Cart
        /// </summary>
        public ICommand GotoCartCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // TabIndex is set before GoToTab is called with no argument, whereas
                    // AddCommand passes the index to GoToTab directly.
                    VmsShop_TransTabbedPageViewModel.TabIndex = 1;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                });
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public ICommand ShipCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        Command = "Ship";
                        Item = SelectedItem;
                        // Latitude and Longtitude are strings parsed with double.Parse under the
                        // current culture. If either is null or not a number, the exception is
                        // caught and no map opens.
                        var location = new Location(double.Parse(Item.Latitude), double.Parse(Item.Longtitude));
                        var options = new MapLaunchOptions();
                        options.Name = Item.Customer;
                        // With NavigationMode.None, Map.OpenAsync shows the location, labelled
                        // with the customer name, without starting directions.
                        options.NavigationMode = NavigationMode.None;

                        await Map.OpenAsync(location, options);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Update infomation
        /// </summary>
        public ICommand SaveCommand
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
                        // Only the exact keys "Add" and "Edit" do anything here; any other value
                        // of Command falls through the switch, and the command just clears IsBusy.
                        switch (Command)
                        {
                            case "Add":

                                // The new order is appended to Items and the page is popped only
                                // when the store returns a non-null order.
                                sShop_V_SaleOrder st = await DataStore.AddItemAsync(Item);
                                if (st != null)
                                {
                                    Items.Add(st);
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                                break;
                            case "Edit":
                                // The page is popped only when UpdateItemAsync returns true.
                                bool rs = await DataStore.UpdateItemAsync(Item);
                                if (rs == true)
                                {
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                    sShop_V_SaleOrder ITMS = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                }
                                break;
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
            }
        }

        /// <summary>
        /// Delete SaleOrder
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // Same rule as EditCommand: a chosen status filter with Id 3 blocks the delete
                    // and shows an alert.
                    if (SelectedOrderStatus?.Id == 3)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Đơn hàng đã nhận không thể hủy", "Đóng");
                        return;
                    }

                    // DisplayAlert with accept and cancel labels yields true for the accept
                    // button; going through ToString and Boolean.Parse gives back that same bool.
                    bool answer = Boolean.Parse((await Application.Current.MainPage.DisplayAlert("Thông báo", "Bạn có muốn hủy đơn hàng?", "Đồng ý", "Không đồng ý")).ToString());
                    if (!answer)
                        return;

                    // The confirmation comes before the IsBusy check, so while a load is running
                    // the user can confirm and the command still returns without deleting.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // The order's Id goes to the SaleList store, not to DataStore, and the
                        // lists change only when that store reports success.
                        bool IsSuccess = await DataStoreSaleList.DeleteItemAsync(SelectedItem.Id);
                        if (IsSuccess == true)
                        {
                            Items.Remove(SelectedItem);
                        }
                        // The deleted order is also dropped from CurItems, which keeps the full
                        // set of other orders for later status choices.
                        if (IsSuccess == true)
                            CurItems?.Remove(SelectedItem);
                        // The count is recomputed even when the delete failed; in that case it
                        // comes out unchanged.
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
            }
        }

        /// <summary>
        /// Closing command
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Pops the current page; any exception from PopAsync is caught and
                        // ignored.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        private async void AzureMakeOrderMessageReceived(AzureMakeOrderMessage newMessage)
        {
        }
        /// <summary>
        /// Creates a new HttpClient on each call and keeps it in _httpClient. The message is
        /// serialized with Json.NET and posted as StringContent, which defaults to a text/plain
        /// body. The post is not awaited, so Send returns before the request completes.
        /// </summary>
        public void Send(AzureMakeOrderMessage message)
        {
            _httpClient = new HttpClient();
            var json = JsonConvert.SerializeObject(message);

            _httpClient.PostAsync("https://order-signal.example/api/SendMessage", new StringContent(json));
        }

        /// <summary>
        /// Request for payment
        /// </summary>
        public ICommand RequestPaymentCommand
        {
            get
            {
                return new Command((e) =>
                {
                    // IdCustomer and IdTable are nullable and read with .Value, so both must have
                    // values for the message to be built. Timestamp takes the device's local time
                    // with its offset.
                    AzureMakeOrderMessage pMessage = new AzureMakeOrderMessage()
                    {
                        IdOrder = SelectedItem.Id,
                        IdCustomer = SelectedItem.IdCustomer.Value,
                        IdTable = SelectedItem.IdTable.Value,
                        PartnerName = SelectedItem.Customer,
                        TagArray = "",
                        Action = "RequestPayment",
                        Timestamp = DateTimeOffset.Now
                    };

                    Send(pMessage);
                });
            }
        }

        //Luu tru
        private IDisposable _messageSubscription;
        /// <summary>
        /// Holds the client made by the latest Send call; each call replaces it.
        /// </summary>
        private HttpClient _httpClient;
        private Guid _id;
    }
}
