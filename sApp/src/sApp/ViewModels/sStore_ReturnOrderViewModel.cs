/*
 * Drives the return-order screens: creating an order from a product cart, listing open orders,
 * editing an existing order's detail lines, and marking an order finished while printing a receipt
 * over Bluetooth. Two parallel working sets are kept: CartProducts with Customer for a new order,
 * and DetailItems with CustomerForEdit for an existing one. The record and print branches of both
 * ChooseAction commands build an sStore_T_ReturnOrderList from one of these sets and send it
 * through DataStoreReturnOrderList. SelectedItem links the steps: the load commands read it, the
 * print branches replace it with the stored header, and PrintAndSaveOrder and DeleteCommand mark
 * it finished. PageTitle doubles as a mode flag, compared by exact string in AddProductCommand and
 * PrintAndSaveOrder.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_ReturnOrderViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// The assembly-level Dependency attribute registers this type, so DependencyService.Get
    /// returns one shared global instance, and its carts, selection and flags persist between calls
    /// made from different pages.
    /// </summary>
    public class sStore_ReturnOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Both services are resolved once in the constructor and reused by every command that
        /// shows toasts or prints.
        /// </summary>
        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;       
        /// <summary>
        /// After LoadDataCommand runs, holds only orders whose IsFinished equals false;
        /// PrintAndSaveOrder and DeleteCommand remove entries from it.
        /// </summary>
        ObservableCollection<sStore_T_ReturnOrder> _items;
        string _pageTitle;
        ObservableCollection<sStore_T_Product> _productCart;       
        string _editCartQuantity;     
        sStore_T_ReturnOrder _selectedItem;
        string _addCartQuantity;        
        string _totalAmount;
        sStore_T_Product _selectedProduct;
        sStore_T_Customer _customer;        
        /// <summary>
        /// Built as a separate collection sorted by OrderDate, newest first, so later removals from
        /// Items do not change it.
        /// </summary>
        ObservableCollection<sStore_T_ReturnOrder> _curItems;
        ObservableCollection<sStore_T_ReturnOrderDetailEx> _detailItems;
        sStore_T_ReturnOrderDetailEx _selectedDetailItem;
        sStore_T_Customer _customerForEdit;
        sStore_Table _table;
        sStore_Table _tableForEdit;
        /// <summary>
        /// One-shot guard for LoadEditDataCommand: while true, the edit data is not reloaded;
        /// EditCommand, PrintCommand and the print branches reset it to false.
        /// </summary>
        bool? _isEditLoaded = false;
        /// <summary>
        /// Seeds every bound object with a non-null value, so the page bindings and commands can
        /// dereference them before any data is loaded.
        /// </summary>
        public sStore_ReturnOrderViewModel()
        {
            // This title is also the exact string PrintAndSaveOrder compares against to take its
            // new-order branch.
            PageTitle = "Đặt đơn bán hàng";
            // Both table objects start with a placeholder name instead of null.
            Table = new sStore_Table(); Table.Name = "Chọn bàn";
            TableForEdit = new sStore_Table(); TableForEdit.Name = "Chọn bàn";
            // The placeholder Name set here is the sentinel that ChooseActionCommand tests to
            // decide that no customer has been chosen yet.
            Customer = new sStore_T_Customer(); Customer.Name = "Tên khách hàng"; Customer.Phone = "Số điện thoại";
            // CustomerForEdit uses the same placeholder Name, which ChooseEditActionCommand checks
            // in the same way.
            CustomerForEdit = new sStore_T_Customer(); CustomerForEdit.Name = "Tên khách hàng"; CustomerForEdit.Phone = "Số điện thoại";
            // An empty order object, so reading SelectedItem.Id in the load commands does not
            // dereference null before an order is picked.
            SelectedItem = new sStore_T_ReturnOrder();
            SelectedProduct = new sStore_T_Product();
            Items = new ObservableCollection<sStore_T_ReturnOrder>();
            DetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();
            CartProducts = new ObservableCollection<sStore_T_Product>();
            // Resolved through DependencyService, so the platform project must register
            // implementations of both interfaces.
            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
        }

        /// <summary>
        /// Each access calls DependencyService.Get again; when nothing is registered, a new store
        /// instance is built on every access, so no state is kept between calls.
        /// </summary>
        public sStore_IDataStore<sStore_T_User> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_User>>() ?? new sStore_T_UserDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrder> DataStoreReturnOrder => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrder>>() ?? new sStore_ReturnOrderDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrderDetailEx> DataStoreReturnOrderDetailEx =>
            DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrderDetailEx>>() ?? new sStore_ReturnOrderDetailExDataStore();
        /// <summary>
        /// Store used by all four record and print branches; the whole header-plus-detail package
        /// is sent in one AddItemAsync call.
        /// </summary>
        public sStore_IDataStore<sStore_T_ReturnOrderList> DataStoreReturnOrderList => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrderList>>() ?? new sStore_ReturnOrderListDataStore();
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                // RaisePropertyChanged is called only when SetProperty returns true; calling Clear
                // or Add on an existing collection does not pass through this setter at all.
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(() => PageTitle);
            }
        }

        /// <summary>
        /// Nullable bool, but the code here only ever assigns true or false and only tests for
        /// true.
        /// </summary>
        public bool? IsEditLoaded
        {
            get { return _isEditLoaded; }
            set
            {
                if (SetProperty(ref _isEditLoaded, value))
                    RaisePropertyChanged(() => IsEditLoaded);
            }
        }

        public sStore_Table Table
        {
            get { return _table; }
            set
            {
                if (SetProperty(ref _table, value))
                    RaisePropertyChanged(() => Table);
            }
        }

        public sStore_Table TableForEdit
        {
            get { return _tableForEdit; }
            set
            {
                if (SetProperty(ref _tableForEdit, value))
                    RaisePropertyChanged(() => TableForEdit);
            }
        }


        public sStore_T_Customer Customer
        {
            get { return _customer; }
            set
            {
                if (SetProperty(ref _customer, value))
                    RaisePropertyChanged(() => Customer);
            }
        }

        public sStore_T_Customer CustomerForEdit
        {
            get { return _customerForEdit; }
            set
            {
                if (SetProperty(ref _customerForEdit, value))
                    RaisePropertyChanged(() => CustomerForEdit);
            }
        }

        /// <summary>
        /// The new-order cart; its summed Quantity is shown through AddCartQuantity.
        /// </summary>
        public ObservableCollection<sStore_T_Product> CartProducts
        {
            get { return _productCart; }
            set
            {
                if (SetProperty(ref _productCart, value))
                    RaisePropertyChanged(() => CartProducts);
            }
        }

        public sStore_T_Product SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                    RaisePropertyChanged(() => SelectedProduct);
            }
        }

        public sStore_T_ReturnOrder SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(() => SelectedItem);
            }
        }

        public ObservableCollection<sStore_T_ReturnOrder> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(() => Items);
            }
        }

        public sStore_T_ReturnOrderDetailEx SelectedDetailItem
        {
            get { return _selectedDetailItem; }
            set
            {
                if (SetProperty(ref _selectedDetailItem, value))
                    RaisePropertyChanged(() => SelectedDetailItem);
            }
        }

        /// <summary>
        /// The edit-mode or print-mode detail lines; their summed Quantity is shown through
        /// EditCartQuantity and their value through TotalAmount.
        /// </summary>
        public ObservableCollection<sStore_T_ReturnOrderDetailEx> DetailItems
        {
            get { return _detailItems; }
            set
            {
                if (SetProperty(ref _detailItems, value))
                    RaisePropertyChanged(() => DetailItems);
            }
        }

        public ObservableCollection<sStore_T_ReturnOrder> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(() => CurItems);
            }
        }


        /// <summary>
        /// Formatted text rather than a number, produced by ConvertToVNNumber from the cart's
        /// quantity sum.
        /// </summary>
        public string AddCartQuantity
        {
            get { return _addCartQuantity; }
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged(() => AddCartQuantity);
            }
        }

        public string EditCartQuantity
        {
            get { return _editCartQuantity; }
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                    RaisePropertyChanged(() => EditCartQuantity);
            }
        }

        public string TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (SetProperty(ref _totalAmount, value))
                    RaisePropertyChanged(() => TotalAmount);
            }
        }

        /// <summary>
        /// Only resets PageTitle to the new-order title, under the same IsBusy guard the load
        /// commands use.
        /// </summary>
        public ICommand InitOrderCommand
        {
            get
            {
                // Each read of the getter builds a new Command object; the lambda keeps no state
                // of its own and works only on the view model's fields.
                return new Command(async e =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        PageTitle = "Đặt đơn bán hàng";
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // The IsBusy guard drops overlapping invocations instead of queuing them;
                    // finally clears the flag even when the fetch throws.
                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        // Items is cleared in place, after the fetch returns, so a failed fetch
                        // leaves the previous list untouched.
                        var itms = await DataStoreReturnOrder.GetItemsAsync(); Items.Clear();
                        // Only unfinished orders are kept, and each has its status text and
                        // display fields reset so every row starts unselected and collapsed.
                        foreach (var itm in itms) {if (itm.IsFinished == false) {itm.OrderStatus = "Đang xử lý"; itm.ChosenCaption = ""; itm.ChosenColor = "White"; itm.IsDisplayExtra = false; Items.Add(itm); } }
                        // Example: orders dated 10:00, 12:00 and 11:00 appear in CurItems in the
                        // order 12:00, 11:00, 10:00.
                        CurItems = new ObservableCollection<sStore_T_ReturnOrder>(Items.OrderByDescending(s => s.OrderDate));

                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // Clearing IsEditLoaded before pushing the print view means a later visit to
                    // the edit view reloads its data.
                    IsEditLoaded = false;
                    await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderPrintView());                  
                });
            }
        }

        public ICommand LoadPrintDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        // Fetches the detail lines of SelectedItem, passing the same "order"
                        // argument as LoadEditDataCommand.
                        var itms = await DataStoreReturnOrderDetailEx.GetItemsAsync(SelectedItem.Id,"order");                       
                        DetailItems.Clear();
                        // Each line receives its formatted price (argument 0) and quantity
                        // (argument 2) and resets its display fields before it is added.
                        foreach (var itm in itms) { itm.PriceOutEx = itm.PriceOut.ToString().ConvertToVNNumber(0); itm.QuantityEx = itm.Quantity.ToString().ConvertToVNNumber(2); itm.ChosenColor = "White"; itm.IsDisplayExtra = false; DetailItems.Add(itm); } ;
                        // A non-empty Id copies the stored customer into CustomerForEdit; the cast
                        // throws if IdProductOwner is null, and that lands in the catch below.
                        // With an empty Id, CustomerForEdit becomes the same object as Customer,
                        // so later changes to one show in the other.
                        if(SelectedItem.Id != Guid.Empty) { CustomerForEdit.Id = (Guid)SelectedItem.IdProductOwner; CustomerForEdit.Name = SelectedItem.CustomerName; CustomerForEdit.Phone = SelectedItem.CustomerPhone; }
                        else { CustomerForEdit = Customer; }
                        TotalAmount = DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                        EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber(2);

                    }
                    catch (Exception ex)
                    {
                        // On any failure the message is shown and the print page is popped, so the
                        // user does not stay on an empty receipt.
                        _toastService.ShortAlert(ex.Message);
                        await Application.Current.MainPage.Navigation.PopAsync();
                        return;
                    }
                    finally
                    {                    
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // Resets the one-shot flag so LoadEditDataCommand fetches fresh data for the
                    // newly selected order.
                    IsEditLoaded = false;
                    await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderEditView());
                });
            }
        }

        public ICommand LoadEditDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // Checked before IsBusy, so a load already marked done returns without
                    // touching the busy flag or the title.
                    if (IsEditLoaded == true) return;
                    if (IsBusy) return;
                    IsBusy = true;
                    // This title is the exact string AddProductCommand checks to open the product
                    // chooser in edit mode.
                    PageTitle = "Chỉnh sửa đơn hàng";
                    try
                    {
                        var itms = await DataStoreReturnOrderDetailEx.GetItemsAsync(SelectedItem.Id,"order");
                        // All is used to run a side effect on every element: the lambda always
                        // returns true, so no element stops the walk, and an empty result runs
                        // nothing.
                        itms.All(c => { c.PriceOutEx = c.PriceOut.ToString().ConvertToVNNumber(0); c.QuantityEx = c.Quantity.ToString().ConvertToVNNumber(2); return true; });                    
                        DetailItems.Clear();
                        foreach (var itm in itms) { itm.ChosenColor = "White"; itm.IsDisplayExtra = false; DetailItems.Add(itm); };                        
                        // The cast to Guid throws when IdProductOwner is null; the catch then ends
                        // the load with DetailItems already filled.
                        CustomerForEdit.Id = (Guid)SelectedItem.IdProductOwner; CustomerForEdit.Name = SelectedItem.CustomerName; CustomerForEdit.Phone = SelectedItem.CustomerPhone;
                        TotalAmount = DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                        EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber(2); IsEditLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        // Finally runs after this catch and sets the flag back to true, so a
                        // failed load is not retried until EditCommand, PrintCommand or a print
                        // branch clears it.
                        IsEditLoaded = false;
                        return;
                    }
                    finally
                    {
                        IsEditLoaded = true;
                        IsBusy = false;
                    }
                });
            }
        }        

        public ICommand AddCustomerCommand
        {
            get {
                return new Command(async e =>
                {
                    try
                    {
                        // Opens the customer chooser; any navigation exception is swallowed.
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerView("Chọn khách hàng"));
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        



        //////////////////////// Add/Edit Cart /////////////////////////

        public ICommand AddProductCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // The chooser caption depends on an exact match with the title set by
                    // LoadEditDataCommand; any other title opens it with the new-order caption.
                    if(PageTitle == "Chỉnh sửa đơn hàng") await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductChooseView("Chỉnh sửa đơn bán hàng"));
                    else await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductChooseView("Đặt đơn bán hàng"));
                });
            }
        }

        public ICommand DecreaseCommand
        {
            get
            {

                // The parameter may be a cart product or a detail line. The as-cast yields null
                // for the other type, so the first member access throws, the empty catch absorbs
                // it, and only the matching block does any work.
                return new Command(e =>
                {
                    try
                    {
                        sStore_T_Product pro = (e as sStore_T_Product);
                        // The quantity never drops below 1 here; at 1 the line is left unchanged
                        // and only the total is recomputed.
                        if (pro.Quantity >= 2) pro.QuantityEx = (pro.Quantity - 1).ToString().ConvertToVNNumber(2);
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber(2);
                    }
                    catch
                    { }

                    // Handles a detail line in edit mode; when the parameter is a cart product,
                    // this block throws and is ignored instead.
                    try
                    {
                        sStore_T_ReturnOrderDetailEx pro = (e as sStore_T_ReturnOrderDetailEx);
                        if (pro.Quantity >= 2) pro.QuantityEx = (pro.Quantity - 1).ToString().ConvertToVNNumber(2);
                        EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber(2);
                    }
                    catch
                    { }
                });
            }
        }

        public ICommand IncreaseCommand
        {
            get
            {

                return new Command(e =>
                {
                    try
                    {
                        sStore_T_Product pro = (e as sStore_T_Product);
                        // No upper limit: each tap writes Quantity + 1 through QuantityEx, for
                        // example 3 becomes the formatted value for 4.
                        pro.QuantityEx = (pro.Quantity + 1).ToString().ConvertToVNNumber(2);
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber(2);
                    }
                    catch { }

                    try
                    {
                        sStore_T_ReturnOrderDetailEx pro = (e as sStore_T_ReturnOrderDetailEx);
                        pro.QuantityEx = (pro.Quantity + 1).ToString().ConvertToVNNumber(2);
                        EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber(1);
                    }
                    catch { }
                });
            }
        }

        public ICommand DeleteItemCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // Unlike Decrease and Increase, nothing throws for the wrong type:
                        // Remove(null) just removes nothing, so both blocks run and both totals
                        // are recomputed.
                        sStore_T_Product itm = e as sStore_T_Product;
                        CartProducts.Remove(itm);
                        AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);
                    }
                    catch { }

                    try
                    {
                        sStore_T_ReturnOrderDetailEx itm = e as sStore_T_ReturnOrderDetailEx;
                        DetailItems.Remove(itm);
                        EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);
                    }
                    catch { }
                });
            }
        }


        //////////// Choose action /////
        public ICommand ChooseActionCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // The returned string is compared to the exact button captions below; any
                    // other result, including the cancel caption, matches no branch and does
                    // nothing.
                    var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Ghi nhận đơn hàng", "In phiếu và thanh toán","Xóa danh sách");
                    if (action == null) { return; }
                    else if(action.Equals("Ghi nhận đơn hàng"))
                    {
                        // Overwritten inside the detail initializer with Customer.Id for every
                        // cart line, so after the loop it holds the chosen customer's Id for the
                        // header.
                        Guid? _customerId= Guid.Empty;
                        // A customer still carrying the constructor's placeholder name counts as
                        // not chosen, and nothing is sent.
                        if (Customer == null || Customer.Name == "Tên khách hàng")
                        {
                            _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                            return;
                        }
                        // An empty cart is rejected before any request is built.
                        if (CartProducts.Count() < 1)
                        {
                            _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                            return;
                        }
                        sStore_T_ReturnOrderList orderList = new sStore_T_ReturnOrderList();
                        try
                        {
                            orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                            foreach (sStore_T_Product p in CartProducts)
                            {
                                // One detail line is built per cart product; for price 15000 and
                                // quantity 3, Amount is 45000.
                                sStore_T_ReturnOrderDetailEx itm = new sStore_T_ReturnOrderDetailEx()
                                {
                                    IdProductOwner = _customerId = Customer.Id,
                                    IdProduct = p.Id,
                                    Tag = "",
                                    PriceOut = (double?)p.PriceOut,
                                    Quantity = (double?)p.Quantity,
                                    Amount = (double?)(p.PriceOut * p.Quantity),
                                };
                                orderList.ReturnOrderDetailList.Add(itm);
                            }

                            var date = System.DateTime.Now;
                            orderList.ReturnOrder = new sStore_T_ReturnOrder();
                            // New orders are sent with Guid.Empty as the header Id, whereas the
                            // edit branches send SelectedItem.Id.
                            orderList.ReturnOrder.Id = Guid.Empty;
                            // S is not a DateTime format specifier and stays as a literal,
                            // followed by year, month, day, hour, minute and second; two orders
                            // created in the same second get the same number.
                            orderList.ReturnOrder.OrderNo = (date.ToString("SyyyyMMddHHmmss"));
                            orderList.ReturnOrder.IsExpanded = false;
                            orderList.ReturnOrder.IsFinished = false;
                            orderList.ReturnOrder.CreationDate = (date);
                            orderList.ReturnOrder.CreationDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.OrderDate = (date);
                            orderList.ReturnOrder.OrderDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            // Reads the static current user; if CurUser is null, the exception is
                            // caught below and shown as a toast.
                            orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                            orderList.ReturnOrder.IdProductOwner = _customerId;


                            // Header and details go to the store in one call; the result is
                            // treated as success only through its ReturnCode text.
                            var ret = await DataStoreReturnOrderList.AddItemAsync(orderList);
                            // Any other ReturnCode leaves the cart and customer as they are and
                            // shows no message.
                            if (ret.ReturnCode == "Thành công")
                            {
                                // The cart is replaced with a new collection, so the bindings move
                                // to it through the property setter, and the customer goes back to
                                // a placeholder object.
                                CartProducts = new ObservableCollection<sStore_T_Product>();
                                IsBusy = false;

                                Customer = new sStore_T_Customer(); Customer.Name = "Tên khách hàng"; Customer.Phone = "Số diện thoại";
                                AddCartQuantity = "0";
                                _toastService.ShortAlert("Ghi nhận đơn hàng thành công");                                  
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            _toastService.ShortAlert(ex.Message);
                            return;
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else if(action.Equals("In phiếu và thanh toán"))
                    {
                        // Same validation and request building as the record branch; only the
                        // handling of a successful result differs.
                        Guid? _customerId = Guid.Empty;
                        if (Customer == null || Customer.Name == "Tên khách hàng")
                        {
                            _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                            return;
                        }
                        if (CartProducts.Count() < 1)
                        {
                            _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                            return;
                        }
                        sStore_T_ReturnOrderList orderList = new sStore_T_ReturnOrderList();
                        try
                        {
                            orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                            foreach (sStore_T_Product p in CartProducts)
                            {
                                sStore_T_ReturnOrderDetailEx itm = new sStore_T_ReturnOrderDetailEx()
                                {
                                    IdProductOwner = _customerId = Customer.Id,
                                    IdProduct = p.Id,
                                    Tag = "",
                                    PriceOut = (double?)p.PriceOut,
                                    Quantity = (double?)p.Quantity,
                                    Amount = (double?)(p.PriceOut*p.Quantity),
                                };
                                orderList.ReturnOrderDetailList.Add(itm);
                            }

                            var date = System.DateTime.Now;
                            orderList.ReturnOrder = new sStore_T_ReturnOrder();
                            orderList.ReturnOrder.Id = Guid.Empty;
                            orderList.ReturnOrder.OrderNo = (date.ToString("SyyyyMMddHHmmss"));
                            orderList.ReturnOrder.IsExpanded = false;                               
                            orderList.ReturnOrder.IsFinished = false;
                            orderList.ReturnOrder.CreationDate = (date);
                            orderList.ReturnOrder.CreationDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.OrderDate = (date);
                            orderList.ReturnOrder.OrderDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                            orderList.ReturnOrder.IdProductOwner = _customerId;


                            // On success, the stored header returned by the store becomes
                            // SelectedItem, so the print page and PrintAndSaveOrder work on the
                            // saved order.
                            var ret = await DataStoreReturnOrderList.AddItemAsync(orderList);
                            if(ret.ReturnCode == "Thành công")
                            {
                                
                                IsEditLoaded = false;
                                SelectedItem = ret.ReturnOrder;
                                // The returned header gets the customer code and name from the
                                // current Customer so they are shown on the receipt.
                                SelectedItem.CustomerCode = Customer.Code;
                                SelectedItem.CustomerName = Customer.Name;
                                // Setting the new-order title makes PrintAndSaveOrder clear
                                // CartProducts and Customer after the order is finished; the cart
                                // is not cleared here.
                                PageTitle = "Đặt đơn bán hàng";
                                await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderPrintView());
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            _toastService.ShortAlert(ex.Message);
                            return;
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else if (action.Equals("Xóa danh sách"))
                    {
                        // Clears the cart in place without resetting Customer or AddCartQuantity.
                        CartProducts.Clear();
                    }
                });
            }
        }

        /// <summary>
        /// Mirrors ChooseActionCommand for an existing order, reading DetailItems and
        /// CustomerForEdit instead of the cart and Customer.
        /// </summary>
        public ICommand ChooseEditActionCommand
        {
            get
            {
                return new Command(async e =>
                {
                    var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Ghi nhận đơn hàng", "In phiếu và thanh toán", "Xóa danh sách");
                    if (action == null) { return; }
                    else if (action.Equals("Ghi nhận đơn hàng"))
                    {
                        Guid? _customerId = Guid.Empty;
                        // Uses the same placeholder-name test as the new-order path, applied to
                        // CustomerForEdit.
                        if (CustomerForEdit == null || CustomerForEdit.Name == "Tên khách hàng")
                        {
                            _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                            return;
                        }
                        if (DetailItems.Count() < 1)
                        {
                            _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                            return;
                        }
                        sStore_T_ReturnOrderList orderList = new sStore_T_ReturnOrderList();
                        try
                        {
                            orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                            // Lines are copied field by field into new objects, including Code and
                            // Name, and Amount is recomputed from the current price and quantity.
                            foreach (sStore_T_ReturnOrderDetailEx p in DetailItems)
                            {
                                sStore_T_ReturnOrderDetailEx itm = new sStore_T_ReturnOrderDetailEx()
                                {
                                    IdProductOwner = _customerId = CustomerForEdit.Id,
                                    IdProduct = p.IdProduct,
                                    Code = p.Code,
                                    Name = p.Name,
                                    Tag = "",
                                    PriceOut = p.PriceOut,
                                    Quantity = p.Quantity,
                                    Amount = (double?)(p.PriceOut * p.Quantity),
                                };
                                orderList.ReturnOrderDetailList.Add(itm);
                            }

                            var date = System.DateTime.Now;
                            orderList.ReturnOrder = new sStore_T_ReturnOrder();
                            // Sends the existing order's Id, while OrderNo and both dates below
                            // are generated again from the current time.
                            orderList.ReturnOrder.Id = SelectedItem.Id;
                            orderList.ReturnOrder.OrderNo = (date.ToString("SyyyyMMddHHmmss"));
                            orderList.ReturnOrder.IsExpanded = false;
                            orderList.ReturnOrder.IsFinished = false;
                            orderList.ReturnOrder.CreationDate = (date);
                            orderList.ReturnOrder.CreationDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.OrderDate = (date);
                            orderList.ReturnOrder.OrderDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                            orderList.ReturnOrder.IdProductOwner = _customerId;


                            var ret = await DataStoreReturnOrderList.AddItemAsync(orderList);
                            if (ret.ReturnCode == "Thành công")
                            {
                                // On success the edit set is reset and the edit page is popped.
                                DetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();
                                CustomerForEdit = new sStore_T_Customer(); CustomerForEdit.Name = "Tên khách hàng"; CustomerForEdit.Phone = "Số diện thoại";
                                EditCartQuantity = "0";
                                _toastService.ShortAlert("Ghi nhận đơn hàng thành công");                                   
                                await Application.Current.MainPage.Navigation.PopAsync();
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            _toastService.ShortAlert(ex.Message);
                            return;
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else if (action.Equals("In phiếu và thanh toán"))
                    {
                        Guid? _customerId = Guid.Empty;
                        if (CustomerForEdit == null || CustomerForEdit.Name == "Tên khách hàng")
                        {
                            _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                            return;
                        }
                        if (DetailItems.Count() < 1)
                        {
                            _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                            return;
                        }
                        sStore_T_ReturnOrderList orderList = new sStore_T_ReturnOrderList();
                        try
                        {
                            orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                            foreach (sStore_T_ReturnOrderDetailEx p in DetailItems)
                            {
                                sStore_T_ReturnOrderDetailEx itm = new sStore_T_ReturnOrderDetailEx()
                                {
                                    IdProductOwner = _customerId = CustomerForEdit.Id,
                                    IdProduct = p.IdProduct,
                                    Code = p.Code,
                                    Name = p.Name,
                                    Tag = "",
                                    PriceOut = p.PriceOut,
                                    Quantity = p.Quantity,
                                    Amount = (double?)(p.PriceOut * p.Quantity),
                                };
                                orderList.ReturnOrderDetailList.Add(itm);
                            }

                            var date = System.DateTime.Now;
                            orderList.ReturnOrder = new sStore_T_ReturnOrder();
                            // Same header building as the record branch, keeping the existing
                            // order's Id.
                            orderList.ReturnOrder.Id = SelectedItem.Id;
                            orderList.ReturnOrder.OrderNo = (date.ToString("SyyyyMMddHHmmss"));
                            orderList.ReturnOrder.IsExpanded = false;
                            orderList.ReturnOrder.IsFinished = false;
                            orderList.ReturnOrder.CreationDate = (date);
                            orderList.ReturnOrder.CreationDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.OrderDate = (date);
                            orderList.ReturnOrder.OrderDateEx = (date.ToString("dd-MM-yyyy HH:mm:ss"));
                            orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                            orderList.ReturnOrder.IdProductOwner = _customerId;


                            var ret = await DataStoreReturnOrderList.AddItemAsync(orderList);
                            if (ret.ReturnCode == "Thành công")
                            {
                                IsEditLoaded = false;
                                // The stored header becomes SelectedItem; unlike the new-order
                                // print branch, no customer fields are copied onto it.
                                SelectedItem = ret.ReturnOrder;
                                // This exact title selects the edit branch of PrintAndSaveOrder.
                                // It differs from the title LoadEditDataCommand sets, so whichever
                                // title is current decides which reset runs.
                                PageTitle = "Chỉnh sửa đơn bán hàng";
                                await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderPrintView());
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            _toastService.ShortAlert(ex.Message);
                            return;
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else if (action.Equals("Xóa danh sách"))
                    {
                        // Clears the detail lines in place without resetting CustomerForEdit or
                        // EditCartQuantity.
                        DetailItems.Clear();
                    }
                });
            }
        }

        /// <summary>
        /// Marks SelectedItem finished in the store, clears the working set that matches PageTitle,
        /// and prints the receipt bytes. Being async void, it reports failures only through toasts,
        /// and finally always pops one page whatever the outcome.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // a and SelectedItem are the same object, so IsFinished is set on the selected
                // order itself and stays true locally even if the update fails.
                var a = SelectedItem; a.IsFinished = true; 
                // When UpdateItemAsync returns false, nothing else happens here apart from the
                // page pop in finally.
                if (await DataStoreReturnOrder.UpdateItemAsync(SelectedItem))
                {
                    try
                    {
                        // Removes the finished order from the open list; CurItems is a separate
                        // collection and keeps it.
                        Items.Remove(SelectedItem);
                        // The mode is chosen by exact title match; a title matching neither string
                        // skips both the reset and the printing.
                        if (PageTitle == "Đặt đơn bán hàng")
                        {
                            CartProducts = new ObservableCollection<sStore_T_Product>();
                            IsBusy = false;
                            Customer = new sStore_T_Customer(); Customer.Name = "Tên khách hàng"; Customer.Phone = "Số diện thoại";
                            AddCartQuantity = "0";
                            try
                            {
                                // Printing runs after the order is already stored as finished, so
                                // a print failure only changes the message shown.
                                await _blueToothService.PrintData("P80C", data);
                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch(Exception ex)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }
                        else if (PageTitle == "Chỉnh sửa đơn bán hàng")
                        {
                            // Edit-mode reset: the detail lines, CustomerForEdit and the quantity
                            // text go back to their empty or placeholder state before printing.
                            DetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();
                            IsBusy = false;
                            CustomerForEdit = new sStore_T_Customer(); CustomerForEdit.Name = "Tên khách hàng"; CustomerForEdit.Phone = "Số diện thoại";
                            EditCartQuantity = "0";
                            try
                            {
                                await _blueToothService.PrintData("P80C", data);
                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch (Exception ex)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }                        
                    }
                    catch (Exception ex)
                    {
                        _toastService.ShortAlert(ex.Message);                       
                    }
                }
            }
            catch(Exception ex)
            {
                _toastService.ShortAlert(ex.Message);               
            }
            finally
            {
                // Runs on success, failure and a false update alike, so exactly one page is popped
                // per call.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }

       

        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // The selected order is marked finished locally before the delete request;
                        // if the request fails, that local change stays.
                        var a = SelectedItem; a.IsFinished = true;
                        if (await DataStoreReturnOrder.DeleteItemAsync(SelectedItem.Id))
                        {                                                  
                            // Only Items is updated; CurItems still lists the deleted order until
                            // it is rebuilt by LoadDataCommand.
                            Items.Remove(SelectedItem);
                            _toastService.ShortAlert("Đã hủy đơn hàng");
                        }

                    }
                    catch (Exception ex)
                    {
                       _toastService.ShortAlert(ex.Message);
                    }
                });
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // Pops the current page; any navigation exception is swallowed.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }
    }
}
