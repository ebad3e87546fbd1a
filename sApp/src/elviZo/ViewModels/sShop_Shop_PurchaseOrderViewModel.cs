/*
 * Drives a page for creating or editing a purchase order, and is registered with Xamarin.Forms
 * DependencyService through the assembly attribute. It keeps an observable list of product lines,
 * a vendor, a table and a formatted total. Load or FirstLoad fills the list from the order-detail
 * store, and the item commands change quantities or remove lines. AddVendor and AddProduct push
 * chooser pages, while Save checks the form, builds a purchase list and sends it to the
 * purchase-list store. After the store accepts it, Save clears the form, posts a notification
 * message over HTTP and pops the page. IsBusy keeps the loads and the save from running over each
 * other.
 */
using elviZo.Azures;
using sApp.DependencyServices;
using elviZo.Models;
using elviZo.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sShop_Shop_PurchaseOrderViewModel))]

namespace elviZo.ViewModels
{
    public class sShop_Shop_PurchaseOrderViewModel : ViewModelBase
    {
        bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                // A change notification is raised again for the property, but only when
                // SetProperty returns true, meaning the value actually changed; the other
                // properties use the same pattern.
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }
        string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
        /// <summary>
        /// Records the last chooser action. Load reads it, and while it contains "AddProduct" Load
        /// returns early so the lines picked by the user are kept.
        /// </summary>
        string _command = "NoAction";
        public string Command
        {
            get { return _command; }
            set
            {
                if (SetProperty(ref _command, value))
                {
                    RaisePropertyChanged(nameof(Command));
                }
            }
        }
        /// <summary>
        /// Placeholder text shown before a table is chosen; Save resets it to this same text.
        /// </summary>
        string _chooseTable = "Bàn phục vụ";
        public string ChooseTable
        {
            get { return _chooseTable; }
            set
            {
                if (SetProperty(ref _chooseTable, value))
                {
                    RaisePropertyChanged(nameof(ChooseTable));
                }
            }
        }

        /// <summary>
        /// Each read calls DependencyService.Get again. If no implementation is registered, a new
        /// concrete store is created for that read, so stores are not cached here.
        /// </summary>
        public sShop_IDataStore<sShop_T_PurchaseList> DataStore =>
            DependencyService.Get<sShop_IDataStore<sShop_T_PurchaseList>>() ?? new sShop_PurchaseListDataStore();
        /// <summary>
        /// Store for order detail rows. FirstLoad reads all rows from it, and Load reads the rows
        /// for Id.
        /// </summary>
        public sShop_IDataStore<sShop_T_PurchaseOrderDetail> DataStore2 =>
            DependencyService.Get<sShop_IDataStore<sShop_T_PurchaseOrderDetail>>() ??  new sShop_PurchaseOrderDetailDataStore(); 
        private sShop_T_Vendor _vendor;
        public sShop_T_Vendor Vendor
        {
            get { return _vendor; }
            set
            {
                if (SetProperty(ref _vendor, value))
                {
                    RaisePropertyChanged(nameof(sShop_T_Vendor));
                }
            }
        }
        private sShop_T_Table _table;
        public sShop_T_Table Table
        {
            get { return _table; }
            set
            {
                if (SetProperty(ref _table, value))
                {
                    RaisePropertyChanged(nameof(Table));
                }
            }
        }

        DateTime _orderDateTime;
        public DateTime OrderDateTime
        {
            get { return _orderDateTime; }
            set
            {
                if (SetProperty(ref _orderDateTime, value))
                {
                    RaisePropertyChanged(nameof(OrderDateTime));
                }
            }
        }
        string _totalAmount;
        public string TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (SetProperty(ref _totalAmount, value))
                {
                    RaisePropertyChanged(nameof(TotalAmount));
                }
            }
        }
        sShop_T_ProductOrder _selectedItem;
        public sShop_T_ProductOrder SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }
        ObservableCollection<sShop_T_ProductOrder> _products;
        public ObservableCollection<sShop_T_ProductOrder> Products
        {
            get { return _products; }
            set
            {
                if (SetProperty(ref _products, value))
                {
                    RaisePropertyChanged(nameof(Products));
                }

            }
        }
        IDisposable _messageSubscription;
        private async void AzureMakeOrderMessageReceived(AzureMakeOrderMessage newMessage)
        {
        }
        HttpClient _httpClient;
        /// <summary>
        /// Serializes the message to JSON and posts it as a StringContent body. A new HttpClient is
        /// created on each call. The post task is not awaited, so Send returns before the request
        /// finishes and its result is not checked here.
        /// </summary>
        public void Send(AzureMakeOrderMessage message)
        {
            _httpClient = new HttpClient();
            var messageJson = Newtonsoft.Json.JsonConvert.SerializeObject(message);

            _httpClient.PostAsync("https://order-notify.example/api/SendMessage", new StringContent(messageJson));

        }

        private Guid _id;
        /// <summary>
        /// Key of the order being edited. Load passes it to the detail store, and Save copies it
        /// into the new purchase order header.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private readonly IToastService _toastService;
        public sShop_All_ProductChooseViewModel VmsShop_ProductChooseViewModel { get; set; }
        public DelegateCommand FirstLoadCommand { get; }
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand AddVendorCommand { get; }
        public DelegateCommand AddProductCommand { get; }

        public DelegateCommand UpdateCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        /// <summary>
        /// The getter builds a new Command on every read. The parameter is cast to a product line,
        /// and quantity never drops below 1: a line with quantity 1 is left unchanged. For example,
        /// quantity 3 becomes 2, and the total is then recomputed over all lines as PriceOut times
        /// Quantity.
        /// </summary>
        public ICommand DecreaseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    var item = e as sShop_T_ProductOrder;
                    if (item.Quantity >= 2)
                    {
                        item.Quantity--;
                        item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                        TotalAmount = UString.ConvertToVNNumber(Products.Sum(x => x.PriceOut * x.Quantity).ToString());
                    }
                });
            }
        }
        /// <summary>
        /// Adds one to the line's quantity. It then refreshes the line's display text and the
        /// overall total in the same way as DecreaseCommand.
        /// </summary>
        public ICommand IncreaseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    (e as sShop_T_ProductOrder).Quantity++;
                    var item = e as sShop_T_ProductOrder;
                    item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                    TotalAmount = UString.ConvertToVNNumber(Products.Sum(x => x.PriceOut * x.Quantity).ToString());
                });
            }
        }
        /// <summary>
        /// A line can be removed only when its Status contains the waiting-for-delivery text. The
        /// total is recomputed after a removal. Any other status shows an error alert, and the list
        /// stays as it was.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                return new Command((e) =>
                {
                    var item = e as sShop_T_ProductOrder;
                    if (item.Status.Contains("Chờ giao hàng"))
                    {
                        Products.Remove(item);
                        TotalAmount = UString.ConvertToVNNumber(Products.Sum(x => x.PriceOut * x.Quantity).ToString());
                    }
                    else
                        App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Hàng đang giao không thể xóa", "Đóng");
                });
            }
        }
        /// <summary>
        /// Jumps to the first tab of the shared tabbed-page view model so the user can pick a
        /// table.
        /// </summary>
        public ICommand ChooseTableCommand
        {
            get
            {
                return new Command((e) =>
                {
                    VmsShop_TransTabbedPageViewModel.TabIndex = 0;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                });
            }
        }
        /// <summary>
        /// Gets the toast service and the tabbed-page view model from DependencyService, then wires
        /// each command to its action and its CanExecute predicate. The vendor and table start with
        /// placeholder names and empty ids. Save relies on that empty id to detect that no vendor
        /// has been chosen.
        /// </summary>
        public sShop_Shop_PurchaseOrderViewModel()
        {
            _toastService = DependencyService.Get<IToastService>();
            VmsShop_TransTabbedPageViewModel =
            DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
            purchaseList = new sShop_T_PurchaseList();
            FirstLoadCommand = new DelegateCommand(FirstLoad, CanFirstLoad);
            LoadCommand = new DelegateCommand(Load, CanLoad);
            AddVendorCommand = new DelegateCommand(AddVendor, CanAddVendor);
            AddProductCommand = new DelegateCommand(AddProduct, CanAddProduct);
            SaveCommand = new DelegateCommand(Save, CanSave);
            Vendor = new sShop_T_Vendor();
            Table = new sShop_T_Table();
            Table.Name = "Bàn phục vụ";
            Vendor.Name = "Nhà cung cấp";
            Products = new ObservableCollection<sShop_T_ProductOrder>();

        }
        /// <summary>
        /// Does the same setup as the parameterless constructor.
        /// </summary>
        public sShop_Shop_PurchaseOrderViewModel(sShop_V_PurchaseOrder _item)
        {
            _toastService = DependencyService.Get<IToastService>();
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
            purchaseList = new sShop_T_PurchaseList();
            FirstLoadCommand = new DelegateCommand(FirstLoad, CanFirstLoad);
            LoadCommand = new DelegateCommand(Load, CanLoad);
            AddVendorCommand = new DelegateCommand(AddVendor, CanAddVendor);
            AddProductCommand = new DelegateCommand(AddProduct, CanAddProduct);
            SaveCommand = new DelegateCommand(Save, CanSave);
            Vendor = new sShop_T_Vendor();
            Table = new sShop_T_Table();
            Table.Name = "Bàn phục vụ";
            Vendor.Name = "Nhà cung cấp";
            Products = new ObservableCollection<sShop_T_ProductOrder>();
        }
        /// <summary>
        /// Reloads every detail row from the store into Products, with price, quantity and display
        /// text. It does not compute TotalAmount. A call made while IsBusy is set returns at once.
        /// Exceptions are swallowed, so on a failure the list may be empty or partly filled. IsBusy
        /// is cleared in finally on every path.
        /// </summary>
        private async void FirstLoad()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                Products.Clear();
                var products = await DataStore2.GetItemsAsync();
                foreach (var item in products)
                {
                    var productOrder = new sShop_T_ProductOrder();
                    // IdProduct.Value throws when a row has no product id. That exception lands in
                    // the catch, and the rest of the rows are skipped.
                    productOrder.Id = item.IdProduct.Value;
                    productOrder.PriceIn = item.PriceIn;
                    productOrder.Quantity = (long)item.Quantity;
                    productOrder.IdBranch = Guid.Empty;
                    productOrder.IdOrg = Guid.Empty;
                    productOrder.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                    Products.Add(productOrder);
                }
                // After this, CanFirstLoad returns false.
                IsFirstLoad = true;
            }
            catch (Exception ex)
            {
                return;

            }
            finally
            {
                IsBusy = false;
            }
            return;
        }
        public ICommand LoadAddCommand
        {
            get
            {
                return new Command((e) =>
                {
                    PageTitle = "AddPurchaseOrder";
                });
            }
        }
        /// <summary>
        /// Returns false once a load has finished successfully, so FirstLoadCommand is meant to run
        /// only once.
        /// </summary>
        private bool CanFirstLoad()
        {
            return !IsFirstLoad;
        }
        private bool CanLoad()
        {
            return true;
        }

        private bool CanAddVendor()
        {
            return true;
        }

        private bool CanAddProduct()
        {
            return true;
        }

        private bool CanUpdate()
        {
            return true;
        }

        private bool CanSave()
        {
            return true;
        }

        private bool CanDelete()
        {
            return true;
        }
        sShop_T_PurchaseList purchaseList;
        /// <summary>
        /// Loads the lines of the order with key Id and computes their total. PageTitle is set to
        /// "EditOrder" before any guard runs, so even an early return marks the page as an edit,
        /// and Save later uses this to pick its success message. When Command contains "AddProduct"
        /// the list is not reloaded, which keeps lines added from the product chooser. Busy
        /// handling and error handling match FirstLoad.
        /// </summary>
        private async void Load()
        {
            PageTitle = "EditOrder";
            if (Command.Contains("AddProduct"))
                return;
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                Products.Clear();
                var products = await DataStore2.GetItemAsync(Id, "all");
                foreach (var item in products)
                {
                    var productOrder = new sShop_T_ProductOrder();
                    productOrder.Id = item.IdProduct.Value;
                    productOrder.PriceIn = item.PriceIn;
                    productOrder.Quantity = (long)item.Quantity;
                    productOrder.IdBranch = Guid.Empty;
                    productOrder.IdOrg = Guid.Empty;
                    productOrder.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                    Products.Add(productOrder);
                }
                // The total is a sum of PriceOut times Quantity. For example, two lines of 2 ×
                // 15000 and 1 × 30000 give 60000 before VN number formatting. The rows mapped
                // above set only PriceIn.
                TotalAmount = UString.ConvertToVNNumber(Products.Sum(x => x.PriceOut * x.Quantity).ToString());
                IsFirstLoad = true;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
            return;
        }

        /// <summary>
        /// Sets Command and the title before pushing the vendor chooser, so that Load can tell the
        /// page is being returned to from a chooser. Navigation exceptions are swallowed.
        /// </summary>
        private async void AddVendor()
        {
            try
            {

                Command = "AddVendor";
                PageTitle = "Chọn nhà cung cấp";
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_VendorView());
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Opens the product chooser in purchase-order mode. Because Command is set to
        /// "AddProduct", later calls to Load keep the current lines instead of reloading them.
        /// </summary>
        private async void AddProduct()
        {
            try
            {

                Command = "AddProduct";
                PageTitle = "Thêm sản phẩm";
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_ProductChooseView("PurchaseOrder"));
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Asks for confirmation, then checks the vendor before the products. An empty vendor id or
        /// an empty list shows an error and ends the save. Each line is turned into a detail row,
        /// and a header is built with a time-based order number. The store's result decides whether
        /// the form is reset and the page popped.
        /// </summary>
        private async void Save()
        {
            var check = bool.Parse((await App.Current.MainPage.DisplayAlert("Thông báo", "Ghi nhận đặt hàng", "Đồng ý", "Hủy")).ToString());
            if (!check)
                return;

            IsBusy = true;
            if (Vendor.Id == Guid.Empty)
            {
                IsBusy = false;
                await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chưa chọn nhà cung cấp", "Đóng");
                return;
            }
            else if (Products.Count < 1)
            {
                IsBusy = false;
                await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chưa chọn mặt hàng", "Đóng");
                return;
            }
            try
            {
                // A new list is created on each save, so rows from an earlier attempt on the same
                // purchaseList object are not sent twice.
                purchaseList.PurchaseList = new System.Collections.Generic.List<sShop_T_PurchaseOrderDetail>();
                foreach (var item in Products)
                {
                    var productOrder = new sShop_T_PurchaseOrderDetail();
                    productOrder.IdProduct = item.Id;
                    productOrder.PriceIn = (long)item.PriceIn;
                    productOrder.Quantity = item.Quantity;
                    // PriceOut.Value throws when PriceOut is null. The exception is caught below
                    // and its message is shown as a toast.
                    productOrder.Amount = item.PriceOut.Value * item.Quantity;
                    productOrder.IdOrg = Guid.Empty;
                    productOrder.IdBranch = Guid.Empty;
                    purchaseList.PurchaseList.Add(productOrder);
                }
                var dt = DateTime.Now;
                purchaseList.PurchaseOrder = new sShop_T_PurchaseOrder();
                purchaseList.PurchaseOrder.Id = Id;
                purchaseList.PurchaseOrder.PurchaseKind = "Product";
                // The order number is "P" followed by a two-digit year, month and day, a dot, then
                // hours, minutes and seconds of the local clock. Two saves in the same second
                // therefore get the same number.
                purchaseList.PurchaseOrder.OrderNo = "P" + dt.ToString("yyMMdd.HHmmss");
                purchaseList.PurchaseOrder.OrderDate = dt;
                purchaseList.PurchaseOrder.OrderDateEx = dt.ToString("dd-MM-yyyy HH:mm:ss");
                purchaseList.PurchaseOrder.IdStaff = sShopAppUserInfo.CurUser.IdStaff;
                purchaseList.PurchaseOrder.IdVendor = Vendor.Id;
                purchaseList.PurchaseOrder.IdOrderStatus = 1;
                purchaseList.PurchaseOrder.IsFinished = false;
                purchaseList.PurchaseOrder.IdOrg = Guid.Empty;
                purchaseList.PurchaseOrder.IdBranch = Guid.Empty;
                // The header total uses Quantity times PriceIn, for example 3 × 20000 = 60000. The
                // per-line Amount above uses PriceOut.
                purchaseList.PurchaseOrder.TotalAmount = purchaseList.PurchaseList.Sum(x => x.Quantity * x.PriceIn);
                var result = await DataStore.AddItemAsync(purchaseList);
                // Only a returned order that is not finished leads to the reset, the notification
                // and the pop. If IsFinished is true, the form is left as it is and only IsBusy is
                // cleared.
                if (!result.PurchaseOrder.IsFinished)
                {
                    TotalAmount = "";
                    Vendor.Id = Guid.Empty;
                    Vendor.Name = "Nhà cung cấp";
                    Table.Id = Guid.Empty;
                    Table.Name = "Bàn phục vụ";
                    ChooseTable = "Bàn phục vụ";
                    Products.Clear();
                    IsBusy = false;
                    // The message is built after the vendor and table fields were reset above, so
                    // it carries the values they hold at this point.
                    var azureMakeOrderMessage = new AzureMakeOrderMessage
                    {
                        IdVendor = Vendor.Id,
                        IdTable = Table.Id,
                        PartnerName = Vendor.Name,
                        TagArray = "",
                        Action = "MakePurchaseOrder",
                        Timestamp = DateTimeOffset.Now
                    };
                    Send(azureMakeOrderMessage);
                    // Chooses the success toast from the title that Load set; either way the page
                    // is popped.
                    if (PageTitle.Equals("EditOrder"))
                    {
                        _toastService.ShortAlert("Điều chỉnh đặt hàng thành công");
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        _toastService.ShortAlert("Đặt hàng thành công");

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }

                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                _toastService.ShortAlert(ex.Message);

            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
