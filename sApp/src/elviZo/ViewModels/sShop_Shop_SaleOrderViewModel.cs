/*
 * Drives a sale-order screen. It fills Products from an order's stored detail lines, or works on
 * CartProducts when the order is built from a cart, and keeps TotalAmount and the quantity strings
 * in step as lines are raised, lowered or removed. Command picks the branch LoadCommand takes.
 * CommandFrom picks which collection the increase, decrease, delete and save commands act on, and
 * RefreshUICommand sets CommandFrom to cart mode. On save it builds one detail per product plus a
 * header, passes them to the sale-list data store, resets the screen, navigates by user group and
 * posts a notification message. The assembly attribute registers the type with Xamarin.Forms
 * DependencyService, so other code can resolve it through DependencyService.Get.
 */
using Newtonsoft.Json;

using elviZo.Azures;
using sApp.DependencyServices;
using elviZo.Models;
using elviZo.Views;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sShop_Shop_SaleOrderViewModel))]

namespace elviZo.ViewModels
{
    public class sShop_Shop_SaleOrderViewModel : ViewModelBase
    {
        //Attribute
        private string _command = "LoadProduct";
        /// <summary>
        /// Starting label only; SaveCommand replaces it with a different label after a successful
        /// save.
        /// </summary>
        private string _chooseTable = "Bàn phục vụ";

        /// <summary>
        /// Becomes true only after a load that completes without an exception.
        /// </summary>
        private bool _isFirstLoad;

        /// <summary>
        /// Resolved again on every access; when nothing is registered, each access builds a new
        /// fallback store.
        /// </summary>
        public sShop_IDataStore<sShop_T_SaleList> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_SaleList>>() ?? new sShop_SaleListDataStore();
        public sShop_IDataStore<sShop_T_SaleOrderDetail> DataStore2 => DependencyService.Get<sShop_IDataStore<sShop_T_SaleOrderDetail>>() ?? new sShop_SaleOrderDetailDataStore();

        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        public sShop_All_ProductChooseViewModel VmsShop_ProductChooseViewModel { get; set; }

        public Guid Id { get => _id; set { if (SetProperty(ref _id, value)) { RaisePropertyChanged("Id"); } } }

        public bool IsFirstLoad { get => _isFirstLoad; set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged("IsFirstLoad"); } } }

        private string _pageTitle;
        public string PageTitle { get => _pageTitle; set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged("PageTitle"); } } }

        //Trường hợp nếu command là AddCustomer thì chọn khách hàng mới sẽ trả về theo giá trị command
        public string Command { get => _command; set { if (SetProperty(ref _command, value)) { RaisePropertyChanged("Command"); } } }

        /// <summary>
        /// Decrease, Increase, Delete, Save and RefreshUI call Contains or Equals on this, so it is
        /// expected to hold a value before those commands run.
        /// </summary>
        public string CommandFrom { get => _commandFrom; set { if (SetProperty(ref _commandFrom, value)) { RaisePropertyChanged("CommandFrom"); } } }

        //Trường hợp chọn bàn ăn
        public string ChooseTable { get => _chooseTable; set { if (SetProperty(ref _chooseTable, value)) { RaisePropertyChanged("ChooseTable"); } } }

        //Công dụng nếu là chọn khách hàng mới do Thu ngân hoặc chủ quán chọn
        private sShop_T_Customer _customer;

        //Công dụng nếu là chọn bàn mới do Thu ngân hoặc chủ quán chọn
        private sShop_T_Table _table;
        private DateTime _orderDateTime;

        //Công dụng: Xác định tại thời điểm dòng nào đang được select
        private sShop_T_Product _selectedItem;

        private string _totalAmount;

        private readonly IToastService _toastService;

        private IDisposable _messageSubscription;
        private HttpClient _httpShop;
        private Guid _id;
        private ObservableCollection<sShop_T_Product> _products;
        /// <summary>
        /// Kept for the lifetime of the view model and reused on every save; its SaleList and
        /// SaleOrder are replaced each time.
        /// </summary>
        private sShop_T_SaleList saleList;
        private ObservableCollection<sShop_T_Product> _productCart;
        private string _cartQuantity;
        private string _addCartQuantity;
        private string _editCartQuantity;
        private string _commandFrom;
        private long _idOrderStatus;
        private string _orderDateTimeEx;

        public long IdOrderStatus { get => _idOrderStatus; set { if (SetProperty(ref _idOrderStatus, value)) { RaisePropertyChanged("IdOrderStatus"); } } }

        public sShop_T_Customer Customer { get => _customer; set { if (SetProperty(ref _customer, value)) { RaisePropertyChanged("Customer"); } } }

        public sShop_T_Table Table { get => _table; set { if (SetProperty(ref _table, value)) { RaisePropertyChanged("Table"); } } }

        public DateTime OrderDateTime { get => _orderDateTime; set { if (SetProperty(ref _orderDateTime, value)) { RaisePropertyChanged("OrderDateTime"); } } }

        public string OrderDateTimeEx { get => _orderDateTimeEx; set { if (SetProperty(ref _orderDateTimeEx, value)) { RaisePropertyChanged("OrderDateTimeEx"); } } }

        public string TotalAmount { get => _totalAmount; set { if (SetProperty(ref _totalAmount, value)) { RaisePropertyChanged("TotalAmount"); } } }

        public string AddCartQuantity { get => _addCartQuantity; set { if (SetProperty(ref _addCartQuantity, value)) { RaisePropertyChanged("AddCartQuantity"); } } }
        public string EditCartQuantity { get => _editCartQuantity; set { if (SetProperty(ref _editCartQuantity, value)) { RaisePropertyChanged("EditCartQuantity"); } } }

        public sShop_T_Product SelectedItem { get => _selectedItem; set { if (SetProperty(ref _selectedItem, value)) { RaisePropertyChanged("SelectedItem"); } } }

        public ObservableCollection<sShop_T_Product> Products { get => _products; set { if (SetProperty(ref _products, value)) { RaisePropertyChanged("Products"); } } }
        public ObservableCollection<sShop_T_Product> CartProducts { get => _productCart; set { if (SetProperty(ref _productCart, value)) { RaisePropertyChanged("CartProducts"); } } }

        //Phương thức xử lý thêm sản phẩm vào trong trường hợp thêm một Purchase
        public ICommand AddCartProductsCommand => new Command(async e =>
        {
            // Waits 100 ms before switching to tab 1; any exception from the switch is ignored.
            await Task.Delay(100);
            try
            {
                VmsShop_TransTabbedPageViewModel.GoToTab(1);
            }
            catch (Exception)
            {
            }
        });

        public ICommand LoadCommand => new Command(async e =>
                {
                    //Nếu đang xử lý thêm sản phẩm trong giỏ hàng và thêm mới sản phẩm thì bỏ qua không xử lý load dũ liệu
                    if (Command.Contains("Shop_AddCartProduct") || Command.Contains("Shop_AddEditProduct"))
                    {
                        return;
                    }

                    // The command is async and can be invoked again while a load is awaiting, so a
                    // second call returns here instead of running a parallel load.
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    try
                    {
                        // Cleared before refilling so repeated loads don't duplicate rows. If an
                        // exception hits later, the rows added so far are kept.
                        Products.Clear();

                        // Fetches the detail lines of the order whose key is Id; each line becomes
                        // one product row below.
                        var items = await DataStore2.GetItemAsync(Id, "all");
                        sShop_T_Product item;
                        foreach (var m in items)
                        {
                            // IdProduct and Quantity are cast to non-nullable types. IdBranch and
                            // IdOrg are set to the empty Guid. For Status, IsCooked wins over
                            // IsCooking, and a line with neither flag gets the third label.
                            item = new()
                            {
                                Id = (Guid)m.IdProduct,
                                Code = m.Code,
                                Name = m.Name,
                                PriceOut = m.PriceOut,
                                Quantity = (long)m.Quantity,
                                ImageURI = m.ImageURI,
                                AmmountEx = m.Amount.ToString().ConvertToVNNumber(),
                                IdBranch = new Guid() as Guid?,
                                IdOrg = new Guid() as Guid?,
                                QuantityEx = m.Quantity.ToString().ConvertToVNNumber(),
                                Status = m.IsCooked == true ? "Đã giao" : m.IsCooking == true ? "Đang giao" : "Chờ giao hàng",
                            };
                            Products.Add(item);
                        }

                        // Totals are taken from CartProducts in cart mode, even though the rows
                        // loaded above go into Products. For example, lines priced 20000 × 3 and
                        // 15000 × 1 give 20000*3 + 15000*1 = 75000, and 4 for the quantity, before
                        // ConvertToVNNumber formats them.
                        if (Command.Contains("Shop_AddSaleOrder"))
                        {
                            TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                            AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        }
                        else
                        {
                            TotalAmount = Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                            EditCartQuantity = Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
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

        public ICommand AddEditProductsCommand => new Command(async e =>
                {
                    try
                    {
                        // Set before the push so LoadCommand returns early while the chooser is
                        // open; the same value is handed to the chooser view.
                        Command = "Shop_AddEditProduct";
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_ProductChooseView(Command));
                    }
                    catch (Exception)
                    {
                    }
                });

        public ICommand DecreaseCommand => new Command((e) =>
                {
                    // The parameter must be a sShop_T_Product; the cast is not checked before use.
                    var cartProduct = e as sShop_T_Product;

                    // Quantity never drops below 1: at 1 nothing changes, and the row is removed
                    // only through DeleteItemCommand.
                    if (cartProduct.Quantity >= 2)
                    {
                        cartProduct.Quantity -= 1;
                        cartProduct.QuantityEx = cartProduct.Quantity.ToString().ConvertToVNNumber();

                        // The item changes in place and both totals are recomputed over the whole
                        // collection. Lowering a 20000 line from 3 to 2 turns 75000 into 55000.
                        if (CommandFrom.Contains("Shop_AddSaleOrder"))
                        {
                            TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                            AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        }
                        else
                        {
                            TotalAmount = Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                            EditCartQuantity = Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        }
                    }
                });

        /// <summary>
        /// There is no upper bound; each call adds one and recomputes the totals of the active
        /// collection.
        /// </summary>
        public ICommand IncreaseCommand => new Command((e) =>
                {
                    (e as sShop_T_Product).Quantity += 1;
                    var runEditCommand = e as sShop_T_Product;
                    runEditCommand.QuantityEx = runEditCommand.Quantity.ToString().ConvertToVNNumber();

                    if (CommandFrom.Contains("Shop_AddSaleOrder"))
                    {
                        TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    else
                    {
                        TotalAmount = Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                        EditCartQuantity = Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                });

        /// <summary>
        /// Removal is by reference. An item not in the collection leaves it unchanged, and removing
        /// the last item makes both sums 0.
        /// </summary>
        public ICommand DeleteItemCommand => new Command(async e =>
                {
                    var runDeleteCommand = e as sShop_T_Product;
                    // Uses Contains, as Decrease, Increase and Save do, so "Shop_AddSaleOrder_Ex"
                    // also works on the cart.
                    if (CommandFrom.Contains("Shop_AddSaleOrder"))
                    {
                        CartProducts.Remove(runDeleteCommand);
                        TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    else
                    {
                        Products.Remove(runDeleteCommand);
                        TotalAmount = Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                        EditCartQuantity = Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                });

        public ICommand AddCustomerCommand => new Command(async e =>
                {
                    try
                    {
                        // The value is set before the customer page is pushed, so the page's
                        // result can be routed by Command; PageTitle is changed for that page.
                        Command = "AddCustomer";
                        PageTitle = "Chọn khách hàng";
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_CustomerView());
                    }
                    catch (Exception)
                    {
                    }
                });

        public ICommand ChooseTableCommand => new Command(e =>
                {
                    // Tab 0 is where the table is chosen. GotoCartCommand uses the same
                    // TabIndex-then-GoToTab pattern for tab 1, while AddCartProductsCommand calls
                    // GoToTab(1) directly.
                    VmsShop_TransTabbedPageViewModel.TabIndex = 0;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                });

        public ICommand GotoCartCommand => new Command(async e =>
                {
                    VmsShop_TransTabbedPageViewModel.TabIndex = 1;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                });

        public ICommand RefreshUICommand => new Command(e =>
                {
                    // "Shop_AddSaleOrder_Ex" is kept as is; every other value is replaced, so
                    // after this call all the Contains checks pick CartProducts.
                    if (!CommandFrom.Equals("Shop_AddSaleOrder_Ex"))
                    {
                        CommandFrom = "Shop_AddSaleOrder";
                    }

                    // Totals are recomputed only for a non-empty cart; with an empty cart they
                    // keep what they held.
                    if (CartProducts.Count > 0)
                    {
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                    }

                    // All is used only for its side effect. The lambda always returns true, so All
                    // never stops early and every cart item is reset.
                    CartProducts.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                });

        public ICommand SaveCommand => new Command(async e =>
        {
            // An empty Guid means no table has been chosen. Table starts that way in both
            // constructors and is reset to it after each save.
            if (Table.Id.Equals(new Guid()))
            {
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chưa chọn bàn", "Đóng");
                return;
            }

            //Chuẩn bị trước danh sách sản phẩm cần đặt hàng
            var tempProducts = Products;
            // The same Contains test as the quantity commands, so the lines saved are the ones the
            // user was editing.
            if (CommandFrom.Contains("Shop_AddSaleOrder"))
            {
                tempProducts = CartProducts;
            }

            if (tempProducts.Count < 1)
            {
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chưa chọn mặt hàng", "Đóng");
                return;
            }

            // Only the accept button returns true; cancelling leaves everything unchanged and does
            // not set IsBusy.
            var answer = await Application.Current.MainPage.DisplayAlert("Thông báo", "Ghi nhận đặt hàng", "Đồng ý", "Hủy");

            if (!bool.Parse(answer.ToString()))
                return;

            IsBusy = true;
            // The match uses Contains, so any group name containing that text is treated as a
            // customer and their own IdCustomer replaces the chosen customer.
            if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
            {
                Customer.Id = (Guid)sShopAppUserInfo.CurUser.IdCustomer;
            }

            try
            {
                // A fresh list per save keeps lines from an earlier save out of this one.
                saleList.SaleList = new();
                foreach (var item in tempProducts)
                {
                    // The line amount is price times quantity, for example 20000 * 3 = 60000. The
                    // order Amount below is the sum of these line amounts.
                    saleList.SaleList.Add(new sShop_T_SaleOrderDetail
                    {
                        IdProduct = item.Id,
                        PriceOut = (long)item.PriceOut,
                        Quantity = (long)item.Quantity,
                        Amount = (long)((long)item.PriceOut * item.Quantity),
                        IsCooking = false,
                        IsCooked = false,
                        IdOrg = new Guid(),
                        IdBranch = new Guid(),
                    });
                }

                // A single timestamp feeds OrderNo, OrderDate and OrderDateEx so they agree.
                // OrderNo is "S" plus yyMMdd.HHmmss, so two saves in the same second produce the
                // same number.
                var dateTransaction = DateTime.Now;
                // Id is the same key LoadCommand read, so saving an edited order carries its
                // existing Id. New orders start with status 1 and IsFinished false.
                saleList.SaleOrder = new()
                {
                    Id = Id,
                    SaleKind = "Product",
                    OrderNo = "S" + dateTransaction.ToString("yyMMdd.HHmmss"),
                    OrderDate = dateTransaction,
                    OrderDateEx = dateTransaction.ToString("dd-MM-yyyy HH:mm:ss"),
                    IdStaff = sShopAppUserInfo.CurUser.IdStaff,
                    IdCustomer = Customer.Id,
                    IdTable = Table.Id,
                    IdOrderStatus = 1,
                    IsFinished = false,
                    IdShop = sShopAppUserInfo.CurShop.Id,
                    IdBranch = sShopAppUserInfo.CurShop.IdBranch,
                    IdOrg = sShopAppUserInfo.CurShop.IdOrg,
                    Amount = saleList.SaleList.Sum(x => x.Amount),
                    DiscountPercent = 0,
                };
                // DiscountPercent is 0 here, so DiscountAmount is 0 and TotalAmount equals Amount.
                // At 10%, an Amount of 75000 would give 7500 and 67500.
                saleList.SaleOrder.DiscountAmount = ((float)saleList.SaleOrder.Amount * saleList.SaleOrder.DiscountPercent) / 100;
                saleList.SaleOrder.TotalAmount = saleList.SaleOrder.Amount - saleList.SaleOrder.DiscountAmount;

                // The store returns a sale list, and the follow-up work runs only when its
                // SaleOrder comes back not finished.
                var temp = await DataStore.AddItemAsync(saleList);
                if (!temp.SaleOrder.IsFinished)
                {
                    // Built before the reset below, because it reads Customer.Id, Customer.Name
                    // and Table.Id, which that reset overwrites.
                    var tempMessage = new AzureMakeOrderMessage()
                    {
                        IdCustomer = Customer.Id,
                        IdTable = Table.Id,
                        PartnerName = Customer.Name,
                        TagArray = "",
                        Action = "MakeOrder",

                        //Use client time stamps for now
                        Timestamp = DateTimeOffset.Now,
                    };

                    // Customer and Table are changed in place rather than replaced. Command
                    // becomes "", which lets the next LoadCommand run. Both collections are
                    // replaced with new empty ones, which raises their change notifications.
                    TotalAmount = "";
                    Command = "";
                    Customer.Id = new Guid();
                    Customer.Name = "Chọn khách hàng";
                    Table.Id = new Guid();
                    Table.Name = "Chọn bàn";
                    ChooseTable = "Chọn bàn";
                    Products = new();
                    CartProducts = new();
                    AddCartQuantity = "0";

                    // Cleared before navigation, so the busy state ends before pages are popped or
                    // tabs change.
                    IsBusy = false;
                    // These checks use Equals, not Contains, so a save made under
                    // "Shop_AddSaleOrder_Ex" shows no toast.
                    if (CommandFrom.Equals("Shop_AddSaleOrder"))
                    {
                        _toastService.ShortAlert("Đặt hàng thành công");
                    }
                    else if (CommandFrom.Equals("Shop_EditSaleOrder"))
                    {
                        _toastService.ShortAlert("Điều chỉnh đặt hàng thành công");
                        // For ordering staff editing an order, a page is popped here, and the
                        // group check below still moves them to tab 3.
                        if (sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                        {
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                    }

                    // Where the user goes after saving depends on their group: ordering staff are
                    // moved to tab 3 of the tabbed page, system admins are popped off the page. An
                    // admin editing an order reaches only the PopAsync call below, so one page is popped.
                    if (sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                    {
                        VmsShop_TransTabbedPageViewModel.TabIndex = 3;
                        VmsShop_TransTabbedPageViewModel.GoToTab();
                    }
                    else if (sShopAppUserInfo.CurUser.UserGroup.Equals("Quản trị hệ thống"))
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }

                    // Posted after navigation, with the customer and table captured before the
                    // reset.
                    Send(tempMessage);
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown as a toast. The finally block clears IsBusy as well,
                // so it ends false whether the save fails or succeeds.
                IsBusy = false;
                _toastService.ShortAlert(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand CloseCommand => new Command(async e =>
        {
            try
            {
                // Pops the current page; any navigation error is ignored.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// The default customer is the signed-in user's IdCustomer when present, otherwise the
        /// empty Guid. The table keeps the empty Guid, so SaveCommand refuses to save until one is
        /// chosen.
        /// </summary>
        public sShop_Shop_SaleOrderViewModel()
        {
            _toastService = DependencyService.Get<IToastService>();
            saleList = new sShop_T_SaleList();
            Customer = new sShop_T_Customer
            {
                Id = sShopAppUserInfo.CurUser.IdCustomer != null ? (Guid)sShopAppUserInfo.CurUser.IdCustomer : new Guid(),
                Name = "Chọn khách hàng"
            };
            Table = new sShop_T_Table
            {
                Name = "Chọn bàn"
            };
            Products = new();
            CartProducts = new();

            // The tabbed-page view model is resolved through DependencyService; the tab-switching
            // commands and SaveCommand use it.
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }

        public sShop_Shop_SaleOrderViewModel(sShop_V_SaleOrder _item)
        {
            // Performs the same setup as the parameterless constructor.
            _toastService = DependencyService.Get<IToastService>();
            saleList = new sShop_T_SaleList();
            Customer = new sShop_T_Customer
            {
                Id = sShopAppUserInfo.CurUser.IdCustomer != null ? (Guid)sShopAppUserInfo.CurUser.IdCustomer : new Guid(),
                Name = "Chọn khách hàng"
            };
            Table = new sShop_T_Table
            {
                Name = "Chọn bàn"
            };
            Products = new();
            CartProducts = new();

            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }

        private async void AzureMakeOrderMessageReceived(AzureMakeOrderMessage newMessage)
        {
        }

        public void Send(AzureMakeOrderMessage message)
        {
            // Creates a client per call and posts the message serialized as JSON in a
            // StringContent body. The returned task is not awaited, so Send returns without
            // waiting for the response.
            _httpShop = new HttpClient();
            var _contentObj = JsonConvert.SerializeObject(message);
            _httpShop.PostAsync("https://order-notify.example/api/SendMessage", new StringContent(_contentObj));
        }
    }
}
