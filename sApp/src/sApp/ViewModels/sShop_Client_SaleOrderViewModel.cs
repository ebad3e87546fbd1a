/*
 * Backs a client order screen: it holds an order's header (Id, customer, table, totals) and two
 * product lists, Products for the lines of an existing order loaded through DataStore2 and
 * CartProducts for a new cart, and exposes the commands the views bind to. Two string properties
 * steer the commands: Command makes LoadCommand skip reloading while a product chooser is open,
 * and CommandFrom decides whether quantity, delete and save work on CartProducts or on Products.
 * Every quantity change recomputes the total and item count as formatted strings. SaveCommand
 * turns the chosen list into a sale list, stores it through DataStore, resets the form and then
 * posts a notification message over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using sApp.Models;
using sApp.Favorite;
using sApp.Azures;
using sApp.Views;
using System.Net.Http;
using Newtonsoft.Json;
using sApp.DependencyServices;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Client_SaleOrderViewModel))]
namespace sApp.ViewModels
{
    public class sShop_Client_SaleOrderViewModel : ViewModelBase
    {
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        public sShop_All_ProductChooseViewModel VmsShop_ProductChooseViewModel { get; set; }
        /// <summary>
        /// Each read calls DependencyService.Get again, and when nothing is registered a new
        /// sShop_SaleListDataStore is built on every access, so the store is not cached between
        /// calls.
        /// </summary>
        public sShop_IDataStore<sShop_T_SaleList> DataStore =>
        DependencyService.Get<sShop_IDataStore<sShop_T_SaleList>>() ?? new sShop_SaleListDataStore();
        /// <summary>
        /// Same lookup pattern as DataStore, for order-detail rows; LoadCommand reads an order's
        /// lines through it.
        /// </summary>
        public sShop_IDataStore<sShop_T_SaleOrderDetail> DataStore2 =>
        DependencyService.Get<sShop_IDataStore<sShop_T_SaleOrderDetail>>() ?? new sShop_SaleOrderDetailDataStore();
        private Guid _id;
        /// <summary>
        /// Key of the order being shown; LoadCommand passes it to DataStore2.GetItemAsync and
        /// SaveCommand writes it as the saved SaleOrder's Id.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        private bool _isFirstLoad;
        /// <summary>
        /// Set to true after LoadCommand fills Products without an exception; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool IsFirstLoad
        {
            get
            {
                return _isFirstLoad;
            }
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }
        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
        string _command = "LoadProduct";
        /// <summary>
        /// Starts as "LoadProduct". While it contains "Client_AddCartProduct" or
        /// "Client_AddEditProduct" LoadCommand returns at once, so opening the product chooser does
        /// not wipe the list; AddCustomerCommand sets "AddCustomer" and a successful save sets ""
        /// so that loading works again.
        /// </summary>
        public string Command
        {
            get
            {
                return _command;
            }
            set
            {
                if (SetProperty(ref _command, value))
                {
                    RaisePropertyChanged(nameof(Command));
                }
            }
        }
        private string _commandFrom;
        /// <summary>
        /// Chooses the list that the quantity, delete and save commands act on: any value
        /// containing "Client_AddSaleOrder" means CartProducts, anything else means Products. Those
        /// commands call Contains or Equals on it, so it must be non-null before they run.
        /// </summary>
        public string CommandFrom
        {
            get
            {
                return _commandFrom;
            }
            set
            {
                if (SetProperty(ref _commandFrom, value))
                {
                    RaisePropertyChanged(nameof(CommandFrom));
                }
            }
        }
        string _chooseTable = "Bàn phục vụ";
        /// <summary>
        /// Label of the chosen table; it starts as the same default text that the constructors give
        /// Table.Name, and a successful save puts it back to that text.
        /// </summary>
        public string ChooseTable
        {
            get
            {
                return _chooseTable;
            }
            set
            {
                if (SetProperty(ref _chooseTable, value))
                {
                    RaisePropertyChanged(nameof(ChooseTable));
                }
            }
        }
        private long _idOrderStatus;

        public long IdOrderStatus
        {
            get
            {
                return _idOrderStatus;
            }

            set
            {
                if (SetProperty(ref _idOrderStatus, value))
                {
                    RaisePropertyChanged(nameof(IdOrderStatus));
                }
            }
        }
        private sShop_T_Customer _customer;
        public sShop_T_Customer Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                if (SetProperty(ref _customer, value))
                {
                    RaisePropertyChanged(nameof(Customer));
                }
            }
        }
        private sShop_T_Table _table;
        public sShop_T_Table Table
        {
            get
            {
                return _table;
            }
            set
            {
                if (SetProperty(ref _table, value))
                {
                    RaisePropertyChanged(nameof(Table));
                }
            }
        }
        private DateTime _orderDateTime;
        public DateTime OrderDateTime
        {
            get
            {
                return _orderDateTime;
            }
            set
            {
                if (SetProperty(ref _orderDateTime, value))
                {
                    RaisePropertyChanged(nameof(OrderDateTime));
                }
            }
        }
        private string _totalAmount;
        /// <summary>
        /// Sum of PriceOut times Quantity, stored already formatted by ConvertToVNNumber; for
        /// example lines of 10000 × 2 and 5000 × 1 give 25000 before formatting.
        /// </summary>
        public string TotalAmount
        {
            get
            {
                return _totalAmount;
            }
            set
            {
                if (SetProperty(ref _totalAmount, value))
                {
                    RaisePropertyChanged(nameof(TotalAmount));
                }
            }
        }
        private string _addCartQuantity;
        /// <summary>
        /// Formatted count of units in CartProducts, used on the new-order path.
        /// </summary>
        public string AddCartQuantity
        {
            get
            {
                return _addCartQuantity;
            }
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                {
                    RaisePropertyChanged(nameof(AddCartQuantity));
                }
            }
        }
        private string _editCartQuantity;
        /// <summary>
        /// Formatted count of units in Products, used on the existing-order path.
        /// </summary>
        public string EditCartQuantity
        {
            get
            {
                return _editCartQuantity;
            }
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                {
                    RaisePropertyChanged(nameof(EditCartQuantity));
                }
            }
        }
        private sShop_T_Product _selectedItem;
        public sShop_T_Product SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }
        private ObservableCollection<sShop_T_Product> _products;
        /// <summary>
        /// Lines of an existing order. LoadCommand rebuilds it from DataStore2, and SaveCommand
        /// swaps in a new instance, which raises PropertyChanged so bound views pick it up.
        /// </summary>
        public ObservableCollection<sShop_T_Product> Products
        {
            get
            {
                return _products;
            }
            set
            {
                if (SetProperty(ref _products, value))
                {
                    RaisePropertyChanged(nameof(Products));
                }
            }
        }
        private ObservableCollection<sShop_T_Product> _productCart;
        /// <summary>
        /// Items gathered for a new order. Like Products, it is replaced with a new instance after
        /// a save instead of being cleared.
        /// </summary>
        public ObservableCollection<sShop_T_Product> CartProducts
        {
            get
            {
                return _productCart;
            }
            set
            {
                if (SetProperty(ref _productCart, value))
                {
                    RaisePropertyChanged(nameof(CartProducts));
                }
            }
        }
        readonly IToastService _toastService;
        /// <summary>
        /// Reused across saves; SaveCommand assigns a new SaleList and a new SaleOrder to it each
        /// time before storing it.
        /// </summary>
        sShop_T_SaleList saleList;
        /// <summary>
        /// Sets up an empty order. Customer.Id takes the signed-in user's IdCustomer, or Guid.Empty
        /// when that is null, and SaveCommand later treats Guid.Empty as "no customer chosen".
        /// </summary>
        public sShop_Client_SaleOrderViewModel()
        {
            _toastService = DependencyService.Get<IToastService>();
            saleList = new sShop_T_SaleList();
            Customer = new sShop_T_Customer();
            Table = new sShop_T_Table();
            Table.Name = "Bàn phục vụ";

            Customer.Id = sShopAppUserInfo.CurUser.IdCustomer ?? default(Guid);
            Customer.Name = "Khách hàng";

            Products = new ObservableCollection<sShop_T_Product>();
            CartProducts = new ObservableCollection<sShop_T_Product>();

            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }
        /// <summary>
        /// Performs the same setup as the parameterless constructor; the _item argument is not
        /// read.
        /// </summary>
        public sShop_Client_SaleOrderViewModel(sShop_V_SaleOrder _item)
        {
            _toastService = DependencyService.Get<IToastService>();
            saleList = new sShop_T_SaleList();
            Customer = new sShop_T_Customer();
            Table = new sShop_T_Table();
            Table.Name = "Bàn phục vụ";

            Customer.Id = sShopAppUserInfo.CurUser.IdCustomer ?? default(Guid);
            Customer.Name = "Khách hàng";

            Products = new ObservableCollection<sShop_T_Product>();
            CartProducts = new ObservableCollection<sShop_T_Product>();

            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }
        /// <summary>
        /// Each read of the property builds a new Command. It stores the add-to-cart marker in
        /// Command before pushing the chooser, so the chooser view gets the marker and LoadCommand
        /// stays idle while it is open.
        /// </summary>
        public ICommand AddCartProductsCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    try
                    {
                        Command = "Client_AddCartProduct";
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_ProductChooseView(Command));
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Rebuilds Products from the stored lines of order Id and refreshes the totals. It does
        /// nothing while a chooser marker is set in Command, and IsBusy keeps a second run from
        /// starting while one is in progress.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    if (Command.Contains("Client_AddCartProduct") || Command.Contains("Client_AddEditProduct"))
                    {
                        return;
                    }
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        // The list is cleared before the fetch so lines are not doubled when the
                        // page loads again.
                        Products.Clear();
                        var _orderDetail = await DataStore2.GetItemAsync(Id, "all");
                        foreach (var _item in _orderDetail)
                        {
                            // Maps one detail row to a display product. The casts of IdProduct and
                            // Quantity throw when the row holds null; the empty catch then stops
                            // the loop, and Products keeps only the rows added before that one.
                            var curProduct = new sShop_T_Product
                            {
                                Id = (Guid)_item.IdProduct,
                                Code = _item.Code,
                                Name = _item.Name,
                                PriceOut = _item.PriceOut,
                                Quantity = (long)_item.Quantity,
                                ImageURI = _item.ImageURI,
                                IdBranch = default(Guid),
                                IdOrg = default(Guid),
                                QuantityEx = _item.Quantity.ToString().ConvertToVNNumber(),
                                Status = _item.IsCooked == true ? "Đã giao" : (_item.IsCooking == true ? "Đang giao" : "Chờ giao hàng"),
                            };
                            Products.Add(curProduct);
                        }
                        // Here the check is on Command, not CommandFrom, so this branch picks the
                        // cart totals only when Command holds the sale-order marker.
                        if (Command.Contains("Client_AddSaleOrder"))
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
                        // Runs on success and failure alike, so IsBusy never stays true and block
                        // later loads.
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Works like AddCartProductsCommand but uses the edit marker, which also keeps LoadCommand
        /// from reloading while the chooser is open.
        /// </summary>
        public ICommand AddEditProductsCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    try
                    {
                        Command = "Client_AddEditProduct";
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_ProductChooseView(Command));
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Lowers the given product's quantity by one but never below 1: at quantity 1 nothing
        /// changes, and DeleteItemCommand is the way to remove it. Example: 3 becomes 2, QuantityEx
        /// is reformatted and the totals of the list picked by CommandFrom are recomputed.
        /// </summary>
        public ICommand DecreaseCommand
        {
            get
            {
                return new Command(_ =>
                {
                    var c = _ as sShop_T_Product;
                    if (c.Quantity >= 2)
                    {
                        c.Quantity = c.Quantity - 1;
                        c.QuantityEx = c.Quantity.ToString().ConvertToVNNumber();
                        if (CommandFrom.Contains("Client_AddSaleOrder"))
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
            }
        }
        /// <summary>
        /// Raises the given product's quantity by one with no upper limit, then refreshes its
        /// QuantityEx and the totals in the same way as DecreaseCommand.
        /// </summary>
        public ICommand IncreaseCommand
        {
            get
            {
                return new Command(_ =>
                {
                    (_ as sShop_T_Product).Quantity = (_ as sShop_T_Product).Quantity + 1;
                    var c = _ as sShop_T_Product;
                    c.QuantityEx = c.Quantity.ToString().ConvertToVNNumber();
                    if (CommandFrom.Contains("Client_AddSaleOrder"))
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
            }
        }
        /// <summary>
        /// Removes the given product from the list picked by CommandFrom and recomputes that list's
        /// total and count.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    var item = _ as sShop_T_Product;
                    // A "Contains" test, like the quantity commands. With
                    // "Client_AddSaleOrder_Ex" the item is removed from CartProducts.
                    if (CommandFrom.Contains("Client_AddSaleOrder"))
                    {
                        CartProducts.Remove(item);
                        TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    else
                    {
                        Products.Remove(item);
                        TotalAmount = Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                        EditCartQuantity = Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }

                });
            }
        }
        /// <summary>
        /// Sets Command to "AddCustomer", which holds neither chooser marker, so the next
        /// LoadCommand run reloads; it sets the page title and then opens the customer picker.
        /// </summary>
        public ICommand AddCustomerCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    try
                    {
                        Command = "AddCustomer";
                        PageTitle = "Chọn khách hàng";
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_CustomerView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Switches the shared tabbed page to tab 0 through the tabbed-page view model resolved in
        /// the constructor.
        /// </summary>
        public ICommand ChooseTableCommand
        {
            get
            {
                return new Command(_ =>
                {
                    VmsShop_TransTabbedPageViewModel.TabIndex = 0;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                });
            }
        }
        /// <summary>
        /// Switches the shared tabbed page to tab 1.
        /// </summary>
        public ICommand GotoCartCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    VmsShop_TransTabbedPageViewModel.TabIndex = 1;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                });
            }
        }
        /// <summary>
        /// Brings the cart view up to date when it is shown. It sets CommandFrom to
        /// "Client_AddSaleOrder" unless it is exactly "Client_AddSaleOrder_Ex", so both variants
        /// send the later commands to CartProducts.
        /// </summary>
        public ICommand RefreshUICommand
        {
            get
            {
                return new Command(_ =>
                {
                    if (!CommandFrom.Equals("Client_AddSaleOrder_Ex"))
                    {
                        CommandFrom = "Client_AddSaleOrder";
                    }

                    // With an empty cart the totals are left as they were, not set to zero.
                    if (CartProducts.Count > 0)
                    {
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        TotalAmount = CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber();
                    }
                    // All is used as a loop: the lambda always returns true, so every cart item is
                    // visited and loses its extra display and highlight colour.
                    CartProducts.All(c =>
                    {
                        c.IsDisplayExtra = false;
                        c.ChosenColor = "White";
                        return true;
                    });
                });
            }
        }
        /// <summary>
        /// Asks for confirmation, checks that a customer and at least one product are set, then
        /// stores the order and on success resets the form and sends a notification. IsBusy is set
        /// back to false on every path out.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    var isSaved = await Application.Current.MainPage.DisplayAlert("Thông báo", "Ghi nhận đặt hàng", "Đồng ý", "Hủy");
                    // DisplayAlert with an accept and a cancel button returns a bool; a cancel
                    // ends the command before IsBusy is set.
                    if (!bool.Parse(isSaved.ToString()))
                    {
                        return;
                    }
                    IsBusy = true;
                    // For users in the customer group the order always goes to their own customer
                    // id, whatever is shown on the form.
                    if (sShopAppUserInfo.CurUser.UserGroup.Contains("Khách hàng"))
                    {
                        Customer.Id = (Guid)sShopAppUserInfo.CurUser.IdCustomer;
                    }
                    // Guid.Empty is the "not chosen" value left by the constructors when the user
                    // has no IdCustomer.
                    if (default(Guid) == Customer.Id)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chưa chọn khách hàng", "Đóng");
                        IsBusy = false;
                        return;
                    }

                    // Existing-order lines by default; the cart when CommandFrom holds the
                    // sale-order marker, matching the choice the quantity commands make.
                    var productTemp = Products;
                    if (CommandFrom.Contains("Client_AddSaleOrder"))
                    {
                        productTemp = CartProducts;
                    }

                    if (productTemp.Count < 1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chưa chọn mặt hàng", "Đóng");
                        IsBusy = false;
                        return;
                    }

                    try
                    {
                        saleList.SaleList = new List<sShop_T_SaleOrderDetail>();
                        foreach (var c in productTemp)
                        {
                            // One detail row per product. Amount is the unit price times the
                            // quantity, for example 15000 × 3 = 45000, and both cooking flags
                            // start false.
                            var saleOrderDetail = new sShop_T_SaleOrderDetail
                            {
                                IdProduct = c.Id,
                                PriceOut = (long)c.PriceOut,
                                Quantity = c.Quantity,
                                Amount = (long)c.PriceOut * c.Quantity,
                                IsCooking = false,
                                IsCooked = false,
                                IdOrg = default(Guid),
                                IdBranch = default(Guid),
                            };
                            saleList.SaleList.Add(saleOrderDetail);
                        }

                        // One timestamp feeds the order number (S followed by the date and time
                        // down to seconds), OrderDate and the display string, so all three match.
                        var rightNow = DateTime.Now;
                        saleList.SaleOrder = new sShop_T_SaleOrder
                        {
                            Id = Id,
                            SaleKind = "Product",
                            OrderNo = "S" + rightNow.ToString("yyMMdd.HHmmss"),
                            OrderDate = rightNow,
                            OrderDateEx = rightNow.ToString("dd-MM-yyyy HH:mm:ss"),
                            IdStaff = sShopAppUserInfo.CurUser.IdStaff,
                            IdCustomer = Customer.Id,
                            IdTable = Table.Id,
                            IdOrderStatus = 1,
                            IsFinished = false,
                            IdOrg = default(Guid),
                            IdBranch = default(Guid),
                            Amount = saleList.SaleList.Sum(x => x.Amount),
                            DiscountPercent = 0,
                        };
                        // With DiscountPercent at 0 the discount is 0 and TotalAmount equals
                        // Amount; at 10 percent of 45000 it would be 4500, computed with integer
                        // arithmetic.
                        saleList.SaleOrder.DiscountAmount = saleList.SaleOrder.DiscountPercent * saleList.SaleOrder.Amount / 100;
                        saleList.SaleOrder.TotalAmount = saleList.SaleOrder.Amount - saleList.SaleOrder.DiscountAmount;

                        // The store returns the saved sale list, and its IsFinished flag decides
                        // below whether the form is reset.
                        var saveResult = await DataStore.AddItemAsync(saleList);

                        // When the saved order comes back finished, nothing is reset or sent, and
                        // the finally block only clears IsBusy.
                        if (saveResult.SaleOrder.IsFinished == false)
                        {
                            //done → thông báo phía khách hàng đặt hàng thành công 
                            var savedIdCustomer = Customer.Id;
                            var savedIdTable = Table.Id;
                            var savedPartnerName = Customer.Name;
                            // Clears the form for the next order; the values needed for the
                            // message were copied above first.
                            TotalAmount = "";
                            Command = "";
                            Customer.Id = default(Guid);
                            Customer.Name = "Khách hàng";
                            Table.Id = default(Guid);
                            Table.Name = "Bàn phục vụ";
                            ChooseTable = "Bàn phục vụ";
                            Products = new ObservableCollection<sShop_T_Product>();
                            CartProducts = new ObservableCollection<sShop_T_Product>();
                            AddCartQuantity = "0";
                            IsBusy = false;
                            // Exact matches here, so "Client_AddSaleOrder_Ex" gets neither a toast
                            // nor navigation, only the reset and the message.
                            if (CommandFrom.Equals("Client_AddSaleOrder"))
                            {
                                _toastService.ShortAlert("Đặt hàng thành công");
                                // A new order moves the tabbed page to tab 2.
                                VmsShop_TransTabbedPageViewModel.TabIndex = 2;
                                VmsShop_TransTabbedPageViewModel.GoToTab();
                            }
                            else if (CommandFrom.Equals("Client_EditSaleOrder"))
                            {
                                _toastService.ShortAlert("Điều chỉnh đặt hàng thành công");
                                // An edited order closes the current page instead.
                                await Application.Current.MainPage.Navigation.PopAsync();
                            }
                            // Action "MakeOrder" names the event, and TagArray is sent empty.
                            var message = new AzureMakeOrderMessage
                            {
                                IdCustomer = savedIdCustomer,
                                IdTable = savedIdTable,
                                PartnerName = savedPartnerName,
                                TagArray = "",
                                Action = "MakeOrder",
                                Timestamp = DateTimeOffset.Now
                            };
                            // The notification carries the customer and table values as they were
                            // before the form was reset.
                            this.Send(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while building or storing the order is shown as a toast with
                        // the exception text, and the form keeps its data.
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return new Command(async _ =>
                {
                    try
                    {
                        // Returns to the previous page; the empty catch swallows navigation
                        // errors.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        private async void AzureMakeOrderMessageReceived(AzureMakeOrderMessage newMessage)
        {

        }
        IDisposable _messageSubscription;

        /// <summary>
        /// Replaced with a new client on each Send call.
        /// </summary>
        HttpClient _httpClient;
        /// <summary>
        /// Serializes the message to JSON with Newtonsoft.Json and posts it to a fixed endpoint.
        /// The PostAsync task is not awaited, so Send returns before the request finishes, and
        /// SaveCommand's catch never sees errors from that request.
        /// </summary>
        public void Send(AzureMakeOrderMessage message)
        {
            _httpClient = new HttpClient();
            var json = JsonConvert.SerializeObject(message);
            _httpClient.PostAsync("https://signal-functions.example/api/SendMessage", new StringContent(json));
        }
    }
}
