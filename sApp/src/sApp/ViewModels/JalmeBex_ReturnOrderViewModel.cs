/*
 * Backs the pages for creating, editing, listing, reporting on and printing orders in this app. A
 * new order is built from a cart of products (CartProducts), and an existing order is edited as
 * detail rows (DetailItems). Both are turned into a header plus detail list and sent to
 * DataStoreReturnOrderList. Loaded orders for the current shop are sorted into four collections by
 * IdOrderStatus, and the report commands group detail rows over the FromDate–ToDate range.
 * SelectedItem, DetailItems and the customer objects are shared by all of these flows, and
 * PageTitle and IsEditLoaded decide which flow a shared command follows. Printing ends in
 * PrintAndSaveOrder, which marks the order finished before sending bytes to the Bluetooth printer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using sApp.Azures;
using Xamarin.Forms;
using sApp.Favorite;
using System.Windows.Input;
using sApp.DependencyServices;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ReturnOrderViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// The assembly attribute registers this type with DependencyService, so code that resolves it
    /// through DependencyService.Get gets one global instance, and its state carries over between
    /// pages that do so.
    /// </summary>
    public class JalmeBex_ReturnOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read calls DependencyService.Get again; when nothing is registered, that read
        /// builds a fresh fallback store, so no fallback instance survives between reads.
        /// DataStoreReturnOrder and DataStoreReturnOrderList below work the same way.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_User> DataStore =>
            DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_User>>() ?? new JalmeBex_UserDataStore();

        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrder> DataStoreReturnOrder =>
            DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrder>>() ?? new JalmeBex_ReturnOrderDataStore();

        /// <summary>
        /// Unlike the other stores, this is a plain field built once per view model and never
        /// resolved through DependencyService; it serves both the date-range queries of the reports
        /// and the per-order queries of the print and edit loads.
        /// </summary>
        public JalmeBex_ReturnOrderDetailExDataStore DataStoreReturnOrderDetailEx =
            new JalmeBex_ReturnOrderDetailExDataStore();

        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList> DataStoreReturnOrderList =>
            DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList>>() ?? new JalmeBex_ReturnOrderListDataStore();

        /// <summary>
        /// Filled once in the constructor, and read only by Navigate2ServiceTableCommand to switch
        /// tabs.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        /// <summary>
        /// Both services are resolved once in the constructor and reused for every toast and print
        /// call.
        /// </summary>
        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;

        /// <summary>
        /// In this class Items is only removed from, by PrintAndSaveOrder and DeleteOrder; the
        /// status-sorted collections further down are the ones the load commands fill.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ReturnOrder> _items;

        private string _pageTitle;

        /// <summary>
        /// Backing field of CartProducts, the products picked for a new order. While a search is
        /// active it holds only the filtered subset.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Product> _productCart;

        /// <summary>
        /// Formatted sum of DetailItems quantities, recomputed after every change to the edit list.
        /// </summary>
        private string _editCartQuantity;

        private JalmeBex_T_ReturnOrder _selectedItem;

        /// <summary>
        /// Formatted sum of CartProducts quantities, reset to "0" after a successful save or
        /// payment.
        /// </summary>
        private string _addCartQuantity;

        private string _totalAmountEx;

        private JalmeBex_T_Product _selectedProduct;

        private JalmeBex_T_Customer _customer;

        private ObservableCollection<JalmeBex_T_ReturnOrder> _curItems;

        /// <summary>
        /// DetailItems is shared by both reports, the print load and the edit load; each of them
        /// clears or replaces it before filling, so only the last command that ran decides its
        /// contents.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ReturnOrderDetailEx> _detailItems;

        private JalmeBex_T_ReturnOrderDetailEx _selectedDetailItem;

        /// <summary>
        /// Nullable but starts false; true means the edit list has been loaded and
        /// LoadEditDataCommand will not fetch it again.
        /// </summary>
        private bool? _isEditLoaded = false;

        private JalmeBex_T_Customer _customerForEdit;

        private JalmeBex_T_Table _table;

        private JalmeBex_T_Table _tableForEdit;

        /// <summary>
        /// Subtracting Day - 1 days gives the first day of the current month: on the 15th it moves
        /// back 14 days. These initializers bypass the FromDate and ToDate setters, so the start
        /// values keep the current time of day.
        /// </summary>
        private DateTime _fromDate = DateTime.Now.AddDays(-DateTime.Now.Day + 1);
        /// <summary>
        /// Adding DaysInMonth - Day days lands on the last day of the month: on the 15th of a
        /// 30-day month it adds 15, which gives the 30th.
        /// </summary>
        private DateTime _toDate = DateTime.Now.AddDays(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) - DateTime.Now.Day);

        private bool? _isDisplayCustomer;

        private string _totalQuantityEx;

        private string _orderDetailNote;

        private double? _popupwidth;

        private double? _popupheight;

        private double? _subpopupheight;

        private string _searchText;

        /// <summary>
        /// Snapshot of the full cart that SearchText filters from; it is refreshed only when the
        /// search text is set to the empty string.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Product> _orgcartproducts;

        /// <summary>
        /// One collection per order status. The load commands put status 1 here, status 2 in
        /// OrderWait4ShipItems, 3 in Order4ShippingItems and 4 in Order4DeliveredItems.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ReturnOrder> _order2wait4confirmitems;

        private ObservableCollection<JalmeBex_T_ReturnOrder> _order2wait4shipitems;

        private ObservableCollection<JalmeBex_T_ReturnOrder> _order4shippingitems;

        private ObservableCollection<JalmeBex_T_ReturnOrder> _order4delivereditems;


        /// <summary>
        /// One-shot guards for LoadSaleOrderDataCommand and InitOrderCommand; nothing in this class
        /// sets either back to false.
        /// </summary>
        private bool _issaleorderloaded = false;
        private bool _isorderinitloaded = false;
        
        /// <summary>
        /// Every collection starts non-null, so the Clear, Add, Remove and Sum calls in the
        /// commands never meet a null collection on first use.
        /// </summary>
        public JalmeBex_ReturnOrderViewModel()
        {
            PageTitle = "Đặt đơn hàng bán";
            // The same placeholder name is written back to SelectedItem.TableName whenever an
            // order has no sub-owner id, so the table picker shows a prompt instead of a blank
            // name.
            Table = new JalmeBex_T_Table {Name = "Chọn bàn"};
            TableForEdit = new JalmeBex_T_Table {Name = "Chọn bàn"};
            Customer = new JalmeBex_T_Customer {Name = "g", Phone = ""};
            CustomerForEdit = new JalmeBex_T_Customer {Name = "ng", Phone = ""};
            SelectedItem = new JalmeBex_T_ReturnOrder();
            SelectedProduct = new JalmeBex_T_Product();
            Items = new ObservableCollection<JalmeBex_T_ReturnOrder>();
            DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
            OrgCartProducts = new ObservableCollection<JalmeBex_T_Product>();
            OrderWait4ConfirmItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
            OrderWait4ShipItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
            Order4ShippingItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
            Order4DeliveredItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();

            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
            
            // Resolved through DependencyService, so this is whatever instance that service
            // returns for the tabbed page view model.
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// Besides being shown, the exact title string works as a mode flag: PrintAndSaveOrder and
        /// SaveNoteCommand compare it with the create and edit titles to choose which state to
        /// reset or which object gets the note. Changing the literals here means changing those
        /// comparisons too.
        /// </summary>
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged("PageTitle");
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Taken before SetProperty overwrites _searchText, so the branch below can tell
                // whether a search was active before this change.
                var wasSearching = !string.IsNullOrEmpty(_searchText);
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged("SearchText");
                    try
                    {
                        // Clearing the text restores the full cart after a search and takes a
                        // snapshot of it. The snapshot becomes the source that later searches
                        // filter from.
                        if (_searchText == string.Empty)
                        {
                            // Restoring only when a search was active keeps a plain clear on an
                            // unfiltered cart from overwriting it with a possibly older snapshot.
                            if (wasSearching)
                            {
                                CartProducts = new ObservableCollection<JalmeBex_T_Product>(OrgCartProducts);
                                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
                            }
                            // This runs on every clear, so items added to the cart while no search
                            // was active are part of the snapshot the next search filters.
                            OrgCartProducts = new ObservableCollection<JalmeBex_T_Product>(CartProducts);
                        }
                        else
                        {
                            // The match is a case-insensitive substring test on product names:
                            // with a snapshot of "Tea" and "Coffee", typing "co" leaves only
                            // "Coffee", and AddCartQuantity then counts only the visible items.
                            CartProducts = new ObservableCollection<JalmeBex_T_Product>(OrgCartProducts.Where(x=>x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                            AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// PopupWidth, PopupHeight and SubPopupHeight are computed once by InitOrderCommand from
        /// the screen size.
        /// </summary>
        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                    RaisePropertyChanged("PopupWidth");
            }
        }

        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                    RaisePropertyChanged("PopupHeight");
            }
        }

        public double? SubPopupHeight
        {
            get => _subpopupheight;
            set
            {
                if (SetProperty(ref _subpopupheight, value))
                    RaisePropertyChanged("SubPopupHeight");
            }
        }

        public string OrderDetailNote
        {
            get => _orderDetailNote;
            set
            {
                if (SetProperty(ref _orderDetailNote, value))
                    RaisePropertyChanged("OrderDetailNote");
            }
        }

        /// <summary>
        /// Set to false by the commands that open the print, detail or edit pages, so that the next
        /// LoadEditDataCommand fetches fresh rows; set to true once that command has run.
        /// </summary>
        public bool? IsEditLoaded
        {
            get => _isEditLoaded;
            set
            {
                if (SetProperty(ref _isEditLoaded, value))
                    RaisePropertyChanged("IsEditLoaded");
            }
        }

        public bool? IsDisplayCustomer
        {
            get => _isDisplayCustomer;
            set
            {
                if (SetProperty(ref _isDisplayCustomer, value))
                    RaisePropertyChanged("IsDisplayCustomer");
            }
        }

        public JalmeBex_T_Table Table
        {
            get => _table;
            set
            {
                if (SetProperty(ref _table, value))
                    RaisePropertyChanged("Table");
            }
        }

        public JalmeBex_T_Table TableForEdit
        {
            get => _tableForEdit;
            set
            {
                if (SetProperty(ref _tableForEdit, value))
                    RaisePropertyChanged("TableForEdit");
            }
        }

        public JalmeBex_T_Customer Customer
        {
            get => _customer;
            set
            {
                if (SetProperty(ref _customer, value))
                    RaisePropertyChanged("Customer");
            }
        }

        public JalmeBex_T_Customer CustomerForEdit
        {
            get => _customerForEdit;
            set
            {
                if (SetProperty(ref _customerForEdit, value))
                    RaisePropertyChanged("CustomerForEdit");
            }
        }

        public ObservableCollection<JalmeBex_T_Product> OrgCartProducts
        {
            get => _orgcartproducts;
            set
            {
                if (SetProperty(ref _orgcartproducts, value))
                    RaisePropertyChanged("OrgCartProducts");
            }
        }

        /// <summary>
        /// Commands replace this collection instead of clearing it after saves and searches, so
        /// bindings see a new instance through the CartProducts change notification.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Product> CartProducts
        {
            get => _productCart;
            set
            {
                if (SetProperty(ref _productCart, value))
                    RaisePropertyChanged("CartProducts");
            }
        }

        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                    RaisePropertyChanged("SelectedProduct");
            }
        }

        /// <summary>
        /// The order every command works on: it is the draft for a new order, the order being
        /// edited or printed, and the target of payment and cancel updates. Several commands
        /// replace it with a new instance, so holding on to an old reference leaves you with stale
        /// data.
        /// </summary>
        public JalmeBex_T_ReturnOrder SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged("SelectedItem");
            }
        }

        public ObservableCollection<JalmeBex_T_ReturnOrder> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }

        /// <summary>
        /// LoadSaleOrderDataCommand and RefreshSaleOrderDataCommand replace all four status
        /// collections; ChooseActionCommand and DeleteCommand then add to or remove from them in
        /// place.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ReturnOrder> OrderWait4ConfirmItems
        {
            get => _order2wait4confirmitems;
            set
            {
                if (SetProperty(ref _order2wait4confirmitems, value))
                    RaisePropertyChanged("OrderWait4ConfirmItems");
            }
        }

        public ObservableCollection<JalmeBex_T_ReturnOrder> OrderWait4ShipItems
        {
            get => _order2wait4shipitems;
            set
            {
                if (SetProperty(ref _order2wait4shipitems, value))
                    RaisePropertyChanged("OrderWait4ShipItems");
            }
        }

        public ObservableCollection<JalmeBex_T_ReturnOrder> Order4ShippingItems
        {
            get => _order4shippingitems;
            set
            {
                if (SetProperty(ref _order4shippingitems, value))
                    RaisePropertyChanged("Order4ShippingItems");
            }
        }

        public ObservableCollection<JalmeBex_T_ReturnOrder> Order4DeliveredItems
        {
            get => _order4delivereditems;
            set
            {
                if (SetProperty(ref _order4delivereditems, value))
                    RaisePropertyChanged("Order4DeliveredItems");
            }
        }

        public JalmeBex_T_ReturnOrderDetailEx SelectedDetailItem
        {
            get => _selectedDetailItem;
            set
            {
                if (SetProperty(ref _selectedDetailItem, value))
                    RaisePropertyChanged("SelectedDetailItem");
            }
        }

        public ObservableCollection<JalmeBex_T_ReturnOrderDetailEx> DetailItems
        {
            get => _detailItems;
            set
            {
                if (SetProperty(ref _detailItems, value))
                    RaisePropertyChanged("DetailItems");
            }
        }
        
        public ObservableCollection<JalmeBex_T_ReturnOrder> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged("CurItems");
            }
        }

        /// <summary>
        /// Text form of the cart quantity, produced by UString.ConvertToVNNumber, not a number to
        /// parse back.
        /// </summary>
        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged("AddCartQuantity");
            }
        }

        public string EditCartQuantity
        {
            get => _editCartQuantity;
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                    RaisePropertyChanged("EditCartQuantity");
            }
        }

        public string TotalQuantityEx
        {
            get => _totalQuantityEx;
            set
            {
                if (SetProperty(ref _totalQuantityEx, value))
                    RaisePropertyChanged("TotalQuantityEx");
            }
        }

        public string TotalAmountEx
        {
            get => _totalAmountEx;
            set
            {
                if (SetProperty(ref _totalAmountEx, value))
                    RaisePropertyChanged("TotalAmountEx");
            }
        }

        /// <summary>
        /// SetProperty stores the full value first, then the field is cut back to midnight; a range
        /// set from pickers therefore starts at the beginning of FromDate and at the beginning, not
        /// the end, of ToDate.
        /// </summary>
        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                if (SetProperty(ref _fromDate, value))
                {
                    // ignore time
                    _fromDate = _fromDate.Date;

                    RaisePropertyChanged("FromDate");
                }
            }
        }

        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                if (SetProperty(ref _toDate, value))
                {
                    // ignore time
                    _toDate = _toDate.Date;
                    RaisePropertyChanged("ToDate");
                }
            }
        }

        /// <summary>
        /// Set before the load runs rather than after it succeeds, so LoadSaleOrderDataCommand does
        /// not retry a failed load; RefreshSaleOrderDataCommand has no such guard.
        /// </summary>
        public bool IsSaleOrderLoaded
        {
            get => _issaleorderloaded;
            set
            {
                if (SetProperty(ref _issaleorderloaded, value))
                    RaisePropertyChanged("IsSaleOrderLoaded");
            }
        }

        public bool IsOrderInitLoaded
        {
            get => _isorderinitloaded;
            set
            {
                if (SetProperty(ref _isorderinitloaded, value))
                    RaisePropertyChanged("IsOrderInitLoaded");
            }
        }

        /// <summary>
        /// Prepares a draft for a new order. The title and table name are reset on every call, but
        /// the popup sizing and the draft's person and owner ids are set only on the first call per
        /// instance.
        /// </summary>
        public ICommand InitOrderCommand =>
            new Command(async (e) =>
            {
                PageTitle = "Đặt đơn hàng bán";
                // Runs before the busy and once guards, so returning to the page always restores
                // the placeholder when no table sub-owner is set, and keeps the chosen table's
                // name otherwise.
                SelectedItem.TableName = SelectedItem.IdProductSubOwner != Guid.Empty &&
                                         SelectedItem.IdProductSubOwner != null
                    ? SelectedItem.TableName
                    : "Chọn bàn";

                if (IsBusy)
                    return;

                if (IsOrderInitLoaded)
                    return;

                IsBusy = true;
                // Set before the work and never cleared here, so a failure inside the try is not
                // retried by a later call.
                IsOrderInitLoaded = true;

                try
                {
                    var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                    var density = mainDisplayInfo.Density;
                    
                    double width = 0.75;
                    double height = 0.33333334326744080000;

                    // Dividing pixels by density gives device-independent units. For example
                    // 1080×2340 px at density 3 is 360×780, which gives a popup 270 wide and 260
                    // high.
                    PopupHeight = (mainDisplayInfo.Height / density) * height;
                    PopupWidth = (mainDisplayInfo.Width / density) * width;
                    // Half of PopupHeight: 260 × 2 / 4 = 130 in the example above.
                    SubPopupHeight = ((PopupHeight * 2) / 4);
   
                    SelectedItem.IdReturnPerson = JalmeBexAppUserInfo.CurUser.Id;
                    SelectedItem.ReturnPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                    // new Guid() is Guid.Empty. The empty sub-owner is exactly what the save
                    // branch of ChooseActionCommand rejects, so a table must be chosen before the
                    // order can be saved.
                    SelectedItem.IdProductOwner = new Guid();
                    SelectedItem.IdProductSubOwner = new Guid();
                    SelectedItem.TableName = "Chọn bàn";

                    // Shows the customer section only when the logged-in context is set to a
                    // specific customer.
                    IsDisplayCustomer = JalmeBexAppUserInfo.IsSpecificCustomer ? true : false;
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// Sends admins and users in the named group to tab 1 and everyone else to tab 0 of the
        /// tabbed page.
        /// </summary>
        [Obsolete]
        public ICommand Navigate2ServiceTableCommand =>
            new Command(async (e) =>
            {
                if (JalmeBexAppUserInfo.CurUser.IsAdmin == true || JalmeBexAppUserInfo.CurUser.UserGroup == "Quản lý")
                {
                    VmJalmeBex_TransTabbedPageViewModel.GoToTab(1);
                }
                else
                {
                    VmJalmeBex_TransTabbedPageViewModel.GoToTab(0);
                }
            });
        
        /// <summary>
        /// Opens the same view as EditCommand; what that view does depends on PageTitle and
        /// IsEditLoaded as left by earlier commands, not on the view itself.
        /// </summary>
        public ICommand AddNewSaleOrderCommand =>
            new Command(async (e) =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_SaleOrderView());
            });
        
        /// <summary>
        /// Loads the order lists once per instance. RefreshSaleOrderDataCommand below runs the same
        /// body without the IsSaleOrderLoaded guard, so a change to one usually needs the same
        /// change in the other.
        /// </summary>
        public ICommand LoadSaleOrderDataCommand =>
            new Command(async (e) =>
            {
                if (IsBusy)
                    return;

                if (IsSaleOrderLoaded)
                    return;

                IsBusy = true;

                IsSaleOrderLoaded = true;

                try
                {
                    // A fresh draft replaces whatever order was selected, so opening the list
                    // drops any unsaved selection.
                    SelectedItem = new JalmeBex_T_ReturnOrder();
                    SelectedItem.IdReturnPerson = JalmeBexAppUserInfo.CurUser.Id;
                    SelectedItem.ReturnPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                    
                    // Fetches every order from the store; the shop filter below is applied on the
                    // client.
                    var items = await DataStoreReturnOrder.GetItemsAsync();
                    
                    // New instances rather than Clear, so a repeated load never adds duplicates to
                    // the collections already bound.
                    OrderWait4ConfirmItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    OrderWait4ShipItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    Order4ShippingItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    Order4DeliveredItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    
                    foreach (var item in items)
                    {
                        // Orders from other shops are skipped.
                        if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            // Day-level key for grouping in the list; it stays null when OrderDate
                            // is null.
                            item.GroupDateEx = item.OrderDate?.ToString("dd-MM-yyyy");
                   
                            // Statuses outside 1–4 (DeleteCommand writes -1) fall through every
                            // branch and are not shown in any list.
                            if (item.IdOrderStatus == 1)
                                OrderWait4ConfirmItems.Add(item);
                            else if (item.IdOrderStatus == 2)
                                OrderWait4ShipItems.Add(item);
                            else if (item.IdOrderStatus == 3)
                                Order4ShippingItems.Add(item);
                            else if (item.IdOrderStatus == 4)
                                Order4DeliveredItems.Add(item);
                        }
                    }
               }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });        
        
        /// <summary>
        /// Same body as LoadSaleOrderDataCommand but with no one-shot guard, so it reloads every
        /// time it is not blocked by IsBusy.
        /// </summary>
        public ICommand RefreshSaleOrderDataCommand =>
            new Command(async (e) =>
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                try
                {
                    SelectedItem = new JalmeBex_T_ReturnOrder();
                    SelectedItem.IdReturnPerson = JalmeBexAppUserInfo.CurUser.Id;
                    SelectedItem.ReturnPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                    
                    var items = await DataStoreReturnOrder.GetItemsAsync();
                    
                    OrderWait4ConfirmItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    OrderWait4ShipItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    Order4ShippingItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    Order4DeliveredItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
                    
                    foreach (var item in items)
                    {
                        if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            item.GroupDateEx = item.OrderDate?.ToString("dd-MM-yyyy");
                   
                            if (item.IdOrderStatus == 1)
                                OrderWait4ConfirmItems.Add(item);
                            else if (item.IdOrderStatus == 2)
                                OrderWait4ShipItems.Add(item);
                            else if (item.IdOrderStatus == 3)
                                Order4ShippingItems.Add(item);
                            else if (item.IdOrderStatus == 4)
                                Order4DeliveredItems.Add(item);
                        }
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        
        /// <summary>
        /// Builds the report over the current date range for detail rows whose IsLocalOwner is
        /// true; LoadSaleReportCommand is the same with IsLocalOwner false.
        /// </summary>
        public ICommand LoadReturnReportCommand =>
            new Command(async (e) =>
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                try
                {
                    // Rows are grouped by code, name, unit and shop. PriceOut is the plain average
                    // of the row prices, while Quantity and Amount are sums. For example, rows
                    // (price 10, qty 1, amount 10) and (price 20, qty 3, amount 60) become
                    // PriceOut 15, Quantity 4, Amount 70; here PriceOut × Quantity (60) differs
                    // from Amount (70).
                    var result = (await DataStoreReturnOrderDetailEx.GetItemsAsync(FromDate, ToDate, "all"))
                        .Where(s => s.IsLocalOwner == true)
                        .GroupBy(p => new
                        {
                            p.Code,
                            p.Name,
                            p.UnitName,
                            p.IdShop
                        }, (key, group) => new
                        {
                            Code = key.Code,
                            Name = key.Name,
                            UnitName = key.UnitName,
                            IdShop = key.IdShop,
                            PriceOut = group.Average(m => m.Price),
                            Quantity = group.Sum(m => m.Quantity),
                            Amount = group.Sum(m => m.Amount)
                        }).OrderBy(s => s.Code);

                    // Cleared in place rather than replaced, so the bound collection instance
                    // stays the same across report refreshes.
                    DetailItems.Clear();
                    foreach (var item in result)
                    {
                        // IdShop is part of the grouping key, so a group never mixes shops and
                        // this filter drops whole groups from other shops.
                        if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        {
                            var detailItem = new JalmeBex_T_ReturnOrderDetailEx();
                            detailItem.Amount = item.Amount;
                            detailItem.Code = item.Code;
                            detailItem.Name = item.Name;
                            detailItem.PriceOut = item.PriceOut;
                            detailItem.Quantity = item.Quantity;
                            detailItem.UnitName = item.UnitName;
                            detailItem.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                            detailItem.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                            detailItem.AmountEx = UString.ConvertToVNNumber(item.Amount.ToString());
                            detailItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                            detailItem.ChosenColor = "White";
                            detailItem.IsDisplayExtra = false;

                            DetailItems.Add(detailItem);
                        }
                    }

                    // Both totals are taken over the filtered DetailItems, so they cover only the
                    // current shop.
                    TotalQuantityEx = UString.ConvertToVNNumber(DetailItems.Sum(x =>
                        x.Quantity).ToString());

                    // The total sums the line amounts, so it matches the Amount shown per line.
                    TotalAmountEx = UString.ConvertToVNNumber(DetailItems.Sum(x =>
                        x.Amount).ToString());
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        
        /// <summary>
        /// Mirror of LoadReturnReportCommand for rows whose IsLocalOwner is false; the grouping,
        /// averaging and totals work the same way.
        /// </summary>
        public ICommand LoadSaleReportCommand =>
            new Command(async (e) =>
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                try
                {
                    // The only difference from the return report is this IsLocalOwner test.
                    var result = (await DataStoreReturnOrderDetailEx.GetItemsAsync(FromDate, ToDate, "all"))
                        .Where(s => s.IsLocalOwner == false)
                        .GroupBy(p => new
                        {
                            p.Code,
                            p.Name,
                            p.UnitName,
                            p.IdShop
                        }, (key, group) => new
                        {
                            Code = key.Code,
                            Name = key.Name,
                            UnitName = key.UnitName,
                            IdShop = key.IdShop,
                            PriceOut = group.Average(m => m.Price),
                            Quantity = group.Sum(m => m.Quantity),
                            Amount = group.Sum(m => m.Amount)
                        }).OrderBy(s => s.Code);

                    DetailItems.Clear();
                    foreach (var item in result)
                    {
                        if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        {
                            var detailItem = new JalmeBex_T_ReturnOrderDetailEx();
                            detailItem.Amount = item.Amount;
                            detailItem.Code = item.Code;
                            detailItem.Name = item.Name;
                            detailItem.PriceOut = item.PriceOut;
                            detailItem.Quantity = item.Quantity;
                            detailItem.UnitName = item.UnitName;
                            detailItem.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                            detailItem.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                            detailItem.AmountEx = UString.ConvertToVNNumber(item.Amount.ToString());
                            detailItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                            detailItem.ChosenColor = "White";
                            detailItem.IsDisplayExtra = false;

                            DetailItems.Add(detailItem);
                        }
                    }

                    TotalQuantityEx = UString.ConvertToVNNumber(DetailItems.Sum(x =>
                        x.Quantity).ToString());

                    TotalAmountEx = UString.ConvertToVNNumber(DetailItems.Sum(x =>
                        x.Amount).ToString());
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// Pops the page first, then sets status 3 and saves, which moves the order to
        /// Order4ShippingItems on the next list load. The result of the update is not checked.
        /// </summary>
        [Obsolete]
        public ICommand RequestPaymentCommand =>
            new Command(async (e) =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
                SelectedItem.IdOrderStatus = 3;
                await DataStoreReturnOrder.UpdateItemAsync(SelectedItem);
            });

        /// <summary>
        /// Sets status 4 and the finished flag after popping the page, which places the order in
        /// Order4DeliveredItems on the next load.
        /// </summary>
        [Obsolete]
        public ICommand MakePaymentCommand =>
            new Command(async (e) =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
                SelectedItem.IdOrderStatus = 4;
                SelectedItem.IsFinished = true;
                await DataStoreReturnOrder.UpdateItemAsync(SelectedItem);
            });
        
        public ICommand PrintCommand =>
            new Command(async (e) =>
            {
                // Forces the next LoadEditDataCommand to refetch, since the rows loaded for
                // printing replace DetailItems.
                IsEditLoaded = false;
                
                await Application.Current.MainPage.Navigation.PushAsync(
                    new JalmeBex_ReturnOrderPrintView());
            });
        
        /// <summary>
        /// Loads the detail rows and customer of SelectedItem for the print page and formats each
        /// number as text.
        /// </summary>
        public ICommand LoadPrintDataCommand =>
            new Command(async (e) =>
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                try
                {
                    // The "order" argument together with SelectedItem.Id asks the store for that
                    // order's detail rows.
                    var results = await DataStoreReturnOrderDetailEx.GetItemsAsync(SelectedItem.Id, "order");
                    
                    DetailItems.Clear();
                    foreach (var item in results)
                    {
                        item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                        item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                        item.MixQuantityEx = UString.ConvertToVNNumber(item.MixQuantity.ToString());
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        DetailItems.Add(item);
                    }

                    // A saved order has a non-empty Id, and its customer fields are copied onto
                    // the existing CustomerForEdit object. For an unsaved draft, CustomerForEdit
                    // becomes the same object as Customer, so later edits through either name
                    // change both.
                    if (SelectedItem.Id != default(Guid))
                    {
                        // A null IdProductOwner makes this cast throw; the catch then skips the
                        // totals below.
                        CustomerForEdit.Id = (Guid) SelectedItem.IdProductOwner;
                        CustomerForEdit.Name = SelectedItem.CustomerName;
                        CustomerForEdit.Phone = SelectedItem.CustomerPhone;
                    }
                    else
                        CustomerForEdit = Customer;

                    // This total is the sum of PriceOut × Quantity per row, e.g. 12000 × 2 + 5000
                    // × 1 = 29000, and it is stored on SelectedItem rather than in TotalAmountEx.
                    SelectedItem.TotalAmountEx = UString.ConvertToVNNumber(DetailItems.Sum(x =>
                        x.PriceOut * x.Quantity).ToString());
                    
                    EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        
        /// <summary>
        /// Loads SelectedItem's rows into DetailItems for editing, at most once until something
        /// sets IsEditLoaded back to false.
        /// </summary>
        public ICommand LoadEditDataCommand =>
            new Command(async (e) =>
            {
                if (IsEditLoaded == true)
                    return;
                
                if (IsBusy)
                    return;

                IsBusy = true;

                // Set only after both guards pass, so a blocked call leaves the previous title in
                // place.
                PageTitle = "Chỉnh sửa đơn hàng bán";
                
                try
                {
                    var results = await DataStoreReturnOrderDetailEx.GetItemsAsync(SelectedItem.Id, "order");

                    // All is used here only for its side effect: the lambda always returns true,
                    // so every row is visited and formatted.
                    results.All(c =>
                    {
                        c.PriceOutEx = UString.ConvertToVNNumber(c.PriceOut.ToString());
                        c.QuantityEx = UString.ConvertToVNNumber(c.Quantity.ToString());
                        return true;
                    });
                    
                    DetailItems.Clear();
                    foreach (var item in results)
                    {
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        DetailItems.Add(item);
                    }

                    // Copies the order's customer into the existing CustomerForEdit, which is the
                    // value the save branches write as IdProductOwner; a null IdProductOwner makes
                    // the cast throw.
                    CustomerForEdit.Id = (Guid) SelectedItem.IdProductOwner;
                    CustomerForEdit.Name = SelectedItem.CustomerName;
                    CustomerForEdit.Phone = SelectedItem.CustomerPhone;

                    // Sum of PriceOut × Quantity per row, the same formula the save branches use
                    // for each row's Amount.
                    TotalAmountEx = UString.ConvertToVNNumber(DetailItems.Sum(x =>
                        x.PriceOut * x.Quantity).ToString());
                    
                    EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());

                    IsEditLoaded = true;
                }
                catch (Exception exception)
                {
                    IsEditLoaded = false;
                    IsBusy = false;
                }
                finally
                {
                    // finally runs after the catch, so IsEditLoaded ends true whether or not the
                    // load succeeded; a reload needs PrintCommand, ViewDetailCommand, EditCommand
                    // or a print branch to reset it.
                    IsBusy = false;
                    IsEditLoaded = true;
                }
            });

        /// <summary>
        /// Opens the customer picker; the caption passed to the view is the only context it
        /// receives from here.
        /// </summary>
        public ICommand AddCustomerCommand => 
            new Command(async (e) =>
            {
                try
                {
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new JalmeBex_CustomerChooseView("Đặt hàng"));
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                }
            });
        
        /// <summary>
        /// The two product commands differ only in the caption given to the picker, which is the
        /// same text as the create and edit titles.
        /// </summary>
        public ICommand AddProductCommand =>
            new Command(async (e) =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(
                    new JalmeBex_ProductChooseView("Đặt đơn hàng bán"));
            });

        public ICommand AddProduct4EditCommand =>
            new Command(async (e) =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(
                    new JalmeBex_ProductChooseView("Chỉnh sửa đơn hàng bán"));
            });

        /// <summary>
        /// The parameter is either a cart product or an edit detail row. The as cast yields null
        /// for the other type, and its Quantity access then throws into the empty catch, so only
        /// the matching block takes effect.
        /// </summary>
        public ICommand DecreaseCommand =>
            new Command(e =>
            {
                try
                {
                    var addCartItem = e as JalmeBex_T_Product;
                    // Decrements only from 2 or more, so a line never drops below 1 this way;
                    // removing a line is left to DeleteItemCommand. For example, 3 becomes "2" and
                    // 1 stays 1.
                    if (addCartItem.Quantity >= 2)
                        addCartItem.QuantityEx = UString.ConvertToVNNumber((addCartItem.Quantity - 1).ToString(), 2);
                    AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
                }
                catch
                {
                    // ignore
                }

                try
                {
                    var editCartItem = e as JalmeBex_T_ReturnOrderDetailEx;
                    if (editCartItem.Quantity >= 2)
                        editCartItem.QuantityEx = UString.ConvertToVNNumber((editCartItem.Quantity - 1).ToString());
                    EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());
                }
                catch
                {
                    // ignore
                }
            });

        /// <summary>
        /// Same two-block dispatch as DecreaseCommand, with no upper limit on the quantity.
        /// </summary>
        public ICommand IncreaseCommand =>
            new Command(e =>
            {
                try
                {
                    var addCartItem = e as JalmeBex_T_Product;
                    // Only the formatted QuantityEx is written here, not Quantity; the total on
                    // the next line reads Quantity.
                    addCartItem.QuantityEx = UString.ConvertToVNNumber((addCartItem.Quantity + 1).ToString());
                    AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
                }
                catch
                {
                    // ignore
                }

                try
                {
                    var editCartItem = e as JalmeBex_T_ReturnOrderDetailEx;
                    editCartItem.QuantityEx = UString.ConvertToVNNumber((editCartItem.Quantity + 1).ToString());
                    EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 1);
                }
                catch
                {
                    // ignore
                }
            });

        /// <summary>
        /// Remove with a null argument finds nothing and does not throw, so both blocks run for
        /// either parameter type and both totals are recomputed on every call.
        /// </summary>
        public ICommand DeleteItemCommand => new Command(async (e) =>
        {
            try
            {
                var addCartItem = e as JalmeBex_T_Product;
                CartProducts.Remove(addCartItem);
                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
            }
            catch
            {
                // ignore
            }

            try
            {
                var editCartItem = e as JalmeBex_T_ReturnOrderDetailEx;
                DetailItems.Remove(editCartItem);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());
            }
            catch
            {
                // ignore
            }
        });
        
        /// <summary>
        /// Opens the table picker with the placeholder caption as its context.
        /// </summary>
        [Obsolete]
        public ICommand ChooseTableCommand => new Command(async (e) =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableChooseView("Chọn bàn"));
        });
        
        /// <summary>
        /// Handles the save and clear choices for a new order. Tapping the cancel button returns
        /// its own caption, which matches none of the branches, so nothing happens.
        /// </summary>
        public ICommand ChooseActionCommand => new Command(async (e) =>
        {
            var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null,
                new string[]{"Lưu đơn hàng", "Xóa danh sách"});
            if (action == null) return;
            if (action.Equals("Lưu đơn hàng"))
            {
                Guid? IdProductOwner = Guid.Empty;

                // A new order needs a table sub-owner set; the empty Guid written by
                // InitOrderCommand counts as no table.
                if (SelectedItem == null || SelectedItem.IdProductSubOwner == null
                                         || SelectedItem.IdProductSubOwner == Guid.Empty)
                {
                    _toastService.ShortAlert("Chưa chọn bàn ăn. Hãy thử lại");
                    return;
                }

                // Count() is evaluated first, so this test needs a non-null CartProducts, which
                // the constructor and every reset provide.
                if (CartProducts.Count() == 0 || CartProducts == null)
                {
                    _toastService.ShortAlert("Không có mặt hàng. Hãy thử lại");
                    return;
                }
                
                // Builds a header plus one detail row per cart product and sends them in a single
                // AddItemAsync call.
                var saveOrder = new JalmeBex_T_ReturnOrderList();
                try
                {
                    #region Order Detail
                    
                    saveOrder.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                    
                    foreach (var item in CartProducts)
                    {
                        var detailItem = new JalmeBex_T_ReturnOrderDetailEx();
                        
                        // The chained assignment also sets the local IdProductOwner, which the
                        // header reuses below, so header and rows carry the same owner.
                        detailItem.IdProductOwner = IdProductOwner = SelectedItem.IdProductOwner;
                        detailItem.IdProduct = item.Id;
                        detailItem.Tag = "";
                        detailItem.PriceOut = item.PriceOut;
                        detailItem.Quantity = item.Quantity;
                        // Amount is computed per row from price and quantity; for example 12000 ×
                        // 3 = 36000.
                        detailItem.Amount = item.PriceOut * item.Quantity;
                        detailItem.Notes = item.Note;
                        detailItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detailItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detailItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        saveOrder.ReturnOrderDetailList.Add(detailItem);
                    }
                    #endregion
                    
                    #region Order

                    DateTime curDate = DateTime.Now;
                    
                    saveOrder.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    saveOrder.ReturnOrder.Id = new Guid();
                    // In a .NET custom date format, S is not a specifier, so the number is a
                    // literal S followed by year, month, day, hour, minute and second digits. Two
                    // orders saved in the same second get the same number.
                    saveOrder.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    saveOrder.ReturnOrder.IsLocalOwner = true;
                    // New orders are saved with status 2, the status the list loads put in
                    // OrderWait4ShipItems, which is where the success path adds the result.
                    saveOrder.ReturnOrder.IdOrderStatus = 2;
                    saveOrder.ReturnOrder.IsExpanded = false;
                    saveOrder.ReturnOrder.IsFinished = false;

                    // Create Time
                    saveOrder.ReturnOrder.CreationDate = curDate;
                    saveOrder.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    //Order Date
                    saveOrder.ReturnOrder.OrderDate = curDate;
                    saveOrder.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    
                    //IdShop/IdBranch/IdOrg
                    saveOrder.ReturnOrder.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    saveOrder.ReturnOrder.IdProductOwner = IdProductOwner;
                    saveOrder.ReturnOrder.IdProductSubOwner = SelectedItem.IdProductSubOwner;
                    saveOrder.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    saveOrder.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    saveOrder.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    //SAVE
                    var saveResult = await DataStoreReturnOrderList.AddItemAsync(saveOrder);

                    #endregion

                    // Only this exact return code counts as success; any other code leaves the
                    // cart and draft as they are and shows no message.
                    if (saveResult.ReturnCode == "Thành công")
                    {
                        saveResult.ReturnOrder.GroupDateEx = saveResult.ReturnOrder.OrderDate?.ToString("dd-MM-yyyy");
                        saveResult.ReturnOrder.CustomerName = SelectedItem.CustomerName;
                        // Adding the server's returned order lets it appear in the waiting list
                        // without a reload.
                        OrderWait4ShipItems.Add(saveResult.ReturnOrder);
                        
                        //clear
                        SelectedItem = new JalmeBex_T_ReturnOrder();
                        // The fresh draft repeats InitOrderCommand's setup, so the next save again
                        // needs a table to be chosen.
                        SelectedItem.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.ReturnPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        SelectedItem.IdProductOwner = new Guid();
                        SelectedItem.IdProductSubOwner = new Guid();
                        SelectedItem.TableName = "Chọn bàn";
                        CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                        IsBusy = false;
                        // Set directly rather than summed, since the cart was just replaced with
                        // an empty collection.
                        AddCartQuantity = "0";

                        _toastService.ShortAlert("Đã ghi nhận");
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exception.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            
            if (action.Equals("In phiếu và thanh toán"))
            {
                Guid? IdProductOwner = Guid.Empty;
                
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var saveOrder = new JalmeBex_T_ReturnOrderList();
                try
                {
                    #region Order Detail
                    
                    saveOrder.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();

                    foreach (var item in CartProducts)
                    {
                        var detailItem = new JalmeBex_T_ReturnOrderDetailEx();
                        
                        detailItem.IdProductOwner  = IdProductOwner = Customer.Id;
                        detailItem.IdProduct = item.Id;
                        detailItem.Tag = "";
                        detailItem.PriceOut = item.PriceOut;
                        detailItem.Quantity = item.Quantity;
                        detailItem.Amount = item.PriceOut * item.Quantity;
                        detailItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detailItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detailItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        saveOrder.ReturnOrderDetailList.Add(detailItem);
                    }
                    #endregion
                    
                    #region Order

                    DateTime curDate = DateTime.Now;
                    
                    saveOrder.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    saveOrder.ReturnOrder.Id = new Guid();
                    saveOrder.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    saveOrder.ReturnOrder.IsExpanded = false;
                    saveOrder.ReturnOrder.IsFinished = false;

                    // Create Time
                    saveOrder.ReturnOrder.CreationDate = curDate;
                    saveOrder.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    //Order Date
                    saveOrder.ReturnOrder.OrderDate = curDate;
                    saveOrder.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    
                    //IdShop/IdBranch/IdOrg
                    saveOrder.ReturnOrder.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    saveOrder.ReturnOrder.IdProductOwner = IdProductOwner;
                    saveOrder.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    saveOrder.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    saveOrder.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    
                    //SAVE
                    var saveResult = await DataStoreReturnOrderList.AddItemAsync(saveOrder);

                    #endregion
                   
                    
                    if (saveResult.ReturnCode == "Thành công")
                    {
                        //PRINT
                        IsEditLoaded = false;
                        SelectedItem = saveResult.ReturnOrder;
                        SelectedItem.CustomerCode = Customer.Code;
                        SelectedItem.CustomerName = Customer.Name;
                        PageTitle = "Đặt đơn hàng bán";
                        
                        await Application.Current.MainPage.Navigation.PushAsync(
                            new JalmeBex_ReturnOrderPrintView());
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exception.Message);
                }
                finally
                {
                    IsBusy = false;
                }

            }

            // Clears the cart in place; AddCartQuantity and the OrgCartProducts snapshot are left
            // as they are.
            if (action.Equals("Xóa danh sách"))
            {
                CartProducts.Clear();
            }
        });
        
        /// <summary>
        /// Handles the save and clear choices on the edit page, working from DetailItems and
        /// CustomerForEdit instead of the cart and the table draft.
        /// </summary>
        public ICommand ChooseEditActionCommand => new Command(async (e) =>
        {
            var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null,
                new string[]{"Lưu đơn hàng", "Xóa danh sách"});
            if (action == null)
                return;
            
            if (action.Equals("Lưu đơn hàng"))
            {
                Guid? IdProductOwner = Guid.Empty;

                // Unlike the create path, editing does not check the table; an empty row list is
                // the only check before saving.
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var saveOrder = new JalmeBex_T_ReturnOrderList();
                
                try
                {
                    #region Order Detail
                    
                    saveOrder.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                    
                    // Each row is rebuilt field by field from the loaded row, with Amount
                    // recomputed from PriceOut × Quantity.
                    foreach (var item in DetailItems)
                    {
                        var detailItem = new JalmeBex_T_ReturnOrderDetailEx();
                        
                        // CustomerForEdit.Id becomes the owner of every row and of the header.
                        detailItem.IdProductOwner = IdProductOwner = CustomerForEdit.Id;
                        detailItem.IdProduct = item.IdProduct;
                        detailItem.Code = item.Code;
                        detailItem.Name = item.Name;
                        detailItem.Tag = "";
                        detailItem.PriceOut = item.PriceOut;
                        detailItem.Quantity = item.Quantity;
                        detailItem.Amount = item.PriceOut * item.Quantity;
                        detailItem.Notes = item.Notes;
                        detailItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detailItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detailItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        saveOrder.ReturnOrderDetailList.Add(detailItem);
                    }
                    #endregion
                    
                    #region Order

                    DateTime curDate = DateTime.Now;
                    
                    saveOrder.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    // The header is SelectedItem itself, not a copy, so the order number, dates
                    // and ids set below overwrite SelectedItem in place, while its existing Id is
                    // sent unchanged.
                    saveOrder.ReturnOrder = SelectedItem;
                    // A fresh number and fresh creation and order dates are written on every edit
                    // save.
                    saveOrder.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    saveOrder.ReturnOrder.IsExpanded = false;
                    saveOrder.ReturnOrder.IsFinished = false;

                    // Create Time
                    saveOrder.ReturnOrder.CreationDate = curDate;
                    saveOrder.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    //Order Date
                    saveOrder.ReturnOrder.OrderDate = curDate;
                    saveOrder.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    
                    //IdShop/IdBranch/IdOrg
                    saveOrder.ReturnOrder.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    saveOrder.ReturnOrder.IdProductOwner = IdProductOwner;
                    saveOrder.ReturnOrder.IdProductSubOwner = SelectedItem.IdProductSubOwner;
                    saveOrder.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    saveOrder.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    saveOrder.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    //SAVE
                    var saveResult = await DataStoreReturnOrderList.AddItemAsync(saveOrder);

                    #endregion

                    // On success every piece of edit state is reset and the page is popped; on any
                    // other return code the edits stay on screen.
                    if (saveResult.ReturnCode == "Thành công")
                    {
                        //clear
                        DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
                        CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                        
                        SelectedItem = new JalmeBex_T_ReturnOrder();
                        SelectedItem.TableName = "Chọn bàn";
                        CustomerForEdit = new JalmeBex_T_Customer {Name = "", Phone = ""};

                        EditCartQuantity = "0";
                        
                        _toastService.ShortAlert("Đã ghi nhận");
                        // Popped only after the toast, and only on success.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exception.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            
            // Replaces DetailItems with a new empty collection; EditCartQuantity is left
            // unchanged.
            if (action.Equals("Xóa danh sách"))
            {
                DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
            }
            else if (action.Equals("In phiếu và thanh toán"))
            {
                Guid? IdProductOwner = Guid.Empty;
                
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var saveOrder = new JalmeBex_T_ReturnOrderList();
                try
                {
                    #region Order Detail
                    
                    saveOrder.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();

                    foreach (var item in DetailItems)
                    {
                        var detailItem = new JalmeBex_T_ReturnOrderDetailEx();
                        
                        detailItem.IdProductOwner  = IdProductOwner = CustomerForEdit.Id;
                        detailItem.IdProduct = item.IdProduct;
                        detailItem.Code = item.Code;
                        detailItem.Name = item.Name;
                        detailItem.Tag = "";
                        detailItem.PriceOut = item.PriceOut;
                        detailItem.Quantity = item.Quantity;
                        detailItem.Amount = item.PriceOut * item.Quantity;
                        detailItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detailItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detailItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        saveOrder.ReturnOrderDetailList.Add(detailItem);
                    }
                    #endregion
                    
                    #region Order

                    DateTime curDate = DateTime.Now;
                    
                    saveOrder.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    saveOrder.ReturnOrder.Id = SelectedItem.Id;
                    saveOrder.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    saveOrder.ReturnOrder.IsExpanded = false;
                    saveOrder.ReturnOrder.IsFinished = false;

                    // Create Time
                    saveOrder.ReturnOrder.CreationDate = curDate;
                    saveOrder.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    //Order Date
                    saveOrder.ReturnOrder.OrderDate = curDate;
                    saveOrder.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    
                    //IdShop/IdBranch/IdOrg
                    saveOrder.ReturnOrder.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    saveOrder.ReturnOrder.IdProductOwner = IdProductOwner;
                    saveOrder.ReturnOrder.IdProductSubOwner = SelectedItem.IdProductSubOwner;
                    saveOrder.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    saveOrder.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    saveOrder.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    
                    //SAVE
                    var saveResult = await DataStoreReturnOrderList.AddItemAsync(saveOrder);

                    #endregion
                   
                    
                    if (saveResult.ReturnCode == "Thành công")
                    {
                        //PRINT
                        IsEditLoaded = false;
                        SelectedItem = saveResult.ReturnOrder;
                        PageTitle = "Chỉnh sửa đơn hàng bán";
                        await Application.Current.MainPage.Navigation.PushAsync(
                            new JalmeBex_ReturnOrderPrintView());
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exception.Message);
                }
                finally
                {
                    IsBusy = false;
                }

            }
        });

        /// <summary>
        /// Called with the bytes to print. Marking the order finished and saving it comes first, so
        /// a printer failure does not undo the payment. The page is popped at the end in every
        /// case, including when the update fails or throws.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // save to cloud
                SelectedItem.IsFinished = true;
                // When the update returns false, the list and cart are left alone and no message
                // is shown before the page pops.
                if (await DataStoreReturnOrder.UpdateItemAsync(SelectedItem))
                {
                    // remove from source order list
                    try
                    {
                        // Removing from Items only; the status collections are not touched here.
                        Items.Remove(SelectedItem);
                    }
                    catch (Exception e)
                    {
                        _toastService.ShortAlert(e.Message);
                    }

                    // PageTitle picks which state to clear: the cart and Customer in create mode,
                    // or DetailItems and CustomerForEdit in edit mode. Any other title clears
                    // nothing and prints nothing.
                    if (PageTitle == "Đặt đơn hàng bán")
                    {
                        CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                        IsBusy = false;
                        Customer = new JalmeBex_T_Customer {Name = "", Phone = ""};
                        AddCartQuantity = "0";
                        
                        try
                        {
                            // A print failure has its own catch and toast, so it never reaches the
                            // outer catch and the order stays finished.
                            await _blueToothService.PrintData("P80C", data);
                            _toastService.LongAlert("Thanh toán đơn hàng thành công");
                        }
                        catch (Exception e)
                        {
                            _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                        }
                    }
                    else if (PageTitle == "Chỉnh sửa đơn hàng bán")
                    {
                        DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
                        IsBusy = false;
                        CustomerForEdit = new JalmeBex_T_Customer {Name = "", Phone = ""};
                        EditCartQuantity = "0";
                        
                        try
                        {
                            await _blueToothService.PrintData("P80C", data);
                            _toastService.LongAlert("Thanh toán đơn hàng thành công");
                        }
                        catch (Exception e)
                        {
                            _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _toastService.ShortAlert(e.Message);
            }
         
            // Outside the try, so an exception thrown here is not caught; since the method is
            // async void, it is not returned to the caller either.
            await Application.Current.MainPage.Navigation.PopAsync();
        }
        
        /// <summary>
        /// Resets IsEditLoaded before opening the detail view, which receives the current
        /// SelectedItem directly.
        /// </summary>
        public ICommand ViewDetailCommand =>
            new Command(async (e) =>
            {
                IsEditLoaded = false;
                await Application.Current.MainPage.Navigation.PushAsync(
                    new JalmeBex_SaleOrderDetailView(SelectedItem));
            });
        
        /// <summary>
        /// Switches to edit mode by title and forces a fresh LoadEditDataCommand before opening the
        /// same view used for new orders.
        /// </summary>
        public ICommand EditCommand =>
            new Command(async (e) =>
            {
                IsEditLoaded = false;
                PageTitle = "Chỉnh sửa đơn hàng bán";
                await Application.Current.MainPage.Navigation.PushAsync(
                    new JalmeBex_SaleOrderView());
            });
        
        /// <summary>
        /// Cancels by updating rather than deleting: status -1 and the finished flag are saved,
        /// which keeps the order out of every status list on later loads.
        /// </summary>
        public ICommand DeleteCommand =>
            new Command(async (e) =>
            {
                try
                {
                    // These fields are written before the update is known to succeed, so
                    // SelectedItem keeps them even if the save fails.
                    SelectedItem.IdOrderStatus = -1;
                    SelectedItem.IsFinished = true;
                    if (await DataStoreReturnOrder.UpdateItemAsync(SelectedItem))
                    {
                        // FirstOrDefault yields null in the collections that do not hold the
                        // order, and Remove(null) does nothing, so only the collection that held
                        // it changes.
                        OrderWait4ConfirmItems.Remove(OrderWait4ConfirmItems.Where(s => s.Id == SelectedItem.Id)
                            .FirstOrDefault());
                            
                        OrderWait4ShipItems.Remove(OrderWait4ShipItems.Where(s => s.Id == SelectedItem.Id)
                            .FirstOrDefault());
                        
                        Order4ShippingItems.Remove(Order4ShippingItems.Where(s => s.Id == SelectedItem.Id)
                            .FirstOrDefault());
                        
                        Order4DeliveredItems.Remove(Order4DeliveredItems.Where(s => s.Id == SelectedItem.Id)
                            .FirstOrDefault());
                        _toastService.ShortAlert("Đã hủy đơn hàng");
                    }
                }
                catch (Exception exception)
                {
                    _toastService.ShortAlert(exception.Message);
                }
            });
        

        /// <summary>
        /// Writes the note to the selected detail row in edit mode or to the selected product
        /// otherwise, clears the input and closes all popups.
        /// </summary>
        [Obsolete]
        public ICommand SaveNoteCommand =>
            new Command(async (e) =>
            {
                try
                {
                    if (PageTitle == "Chỉnh sửa đơn hàng bán")
                    {
                        SelectedDetailItem.Notes = OrderDetailNote;
                        OrderDetailNote = "";
                    }
                    else
                    {
                        SelectedProduct.Note = OrderDetailNote;
                        OrderDetailNote = "";
                    }
                    
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                    
                }
                catch (Exception exception)
                {
                    // ignore
                }
            });

        /// <summary>
        /// Pops the current page; a failure is ignored.
        /// </summary>
        public ICommand CloseCommand =>
            new Command(async (e) =>
            {
                try
                {
                    await Application.Current.MainPage.Navigation.PopAsync();
                    
                }
                catch (Exception exception)
                {
                   // ignore
                }
            });
        
        /// <summary>
        /// Closes every open popup, with animation.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand =>
            new Command(async (e) =>
            {
                try
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                }
                catch (Exception exception)
                {
                    // ignore
                }
            });

        /// <summary>
        /// Deletes the order from the store, unlike DeleteCommand, which only marks it cancelled;
        /// Items is updated only after the store confirms.
        /// </summary>
        public async Task<bool> DeleteOrder(JalmeBex_T_ReturnOrder item)
        {
            // Removes by reference from Items, so an object that is equal but not the same
            // instance is not removed.
            if (await DataStoreReturnOrder.DeleteItemAsync(item.Id))
            {
                Items.Remove(item);
                return true;
            }

            return false;
        }
    }
}
