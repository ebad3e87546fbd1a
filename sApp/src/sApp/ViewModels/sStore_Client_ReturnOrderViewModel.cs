/*
 * Backs the client-side return-order screens: the order list, cart entry for a new order, editing
 * of an existing order, and the print-and-pay step. The assembly attribute above registers the
 * class with DependencyService, which by default hands out one shared instance when asked for it,
 * so pages that obtain it that way share the cart, the selected order and the edit flags. Loading
 * commands fill Items or DetailItems from the data stores. The action-sheet commands validate the
 * cart, build an sStore_T_ReturnOrderList of header plus detail lines, and submit it through
 * DataStoreReturnOrderList. After a successful print-branch submit, SelectedItem points at the
 * stored order, and PrintAndSaveOrder later marks it finished, resets the form chosen by
 * PageTitle, sends bytes to the Bluetooth printer and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using Xamarin.Forms;
using sApp.DependencyServices;
using Microsoft.WindowsAzure.Storage.Auth;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_ReturnOrderViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Two parallel working sets exist: CartProducts with Customer and AddCartQuantity for a new
    /// order, and DetailItems with CustomerForEdit and EditCartQuantity for an existing order
    /// loaded via SelectedItem. PageTitle doubles as the mode marker that AddProductCommand and
    /// PrintAndSaveOrder compare against.
    /// </summary>
    public class sStore_Client_ReturnOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor from DependencyService and used for every user-facing
        /// message; a missing registration leaves it null.
        /// </summary>
        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;
        /// <summary>
        /// Unlike the store properties below, this is one concrete instance created with the view
        /// model and reused by both detail-loading commands.
        /// </summary>
        public sStore_ReturnOrderDetailExDataStore DataStoreReturnOrderDetailEx = new sStore_ReturnOrderDetailExDataStore();
        private ObservableCollection<sStore_T_ReturnOrder> _items;
        private string _pageTitle;
        private ObservableCollection<sStore_T_Product> _products;
        private ObservableCollection<sStore_T_Product> _productCart;
        private string _editCartQuantity;
        private sStore_T_ReturnOrder _selectedItem;
        private string _addCartQuantity;
        private string _totalAmount;
        private sStore_T_Product _selectedProduct;
        private sStore_T_Customer _customer;
        /// <summary>
        /// Nullable, but every guard tests it with == true, so null behaves like false and lets the
        /// load run.
        /// </summary>
        private bool? _isEditLoaded = false;
        private ObservableCollection<sStore_T_ReturnOrder> _curItems;
        private ObservableCollection<sStore_T_ReturnOrderDetailEx> _detailItems;
        private sStore_T_ReturnOrderDetailEx _selectedDetailItem;
        private sStore_T_Customer _customerForEdit;
        private sStore_Table _table;
        private sStore_Table _tableForEdit;
        private string _orderNo;

        /// <summary>
        /// Seeds every bindable object with a non-null value so bindings and the commands'
        /// null-free paths work before anything is loaded.
        /// </summary>
        public sStore_Client_ReturnOrderViewModel()
        {
            PageTitle = "Đặt đơn bán hàng";
            Table = new sStore_Table();
            Table.Name = "Chọn bàn";
            TableForEdit = new sStore_Table();
            TableForEdit.Name = "Chọn bàn";
            // These placeholder Name values are what the submit commands compare against to decide
            // that no customer has been picked yet, so changing the text here requires changing
            // those checks too.
            Customer = new sStore_T_Customer();
            Customer.Name = "Tên khách hàng";
            Customer.Phone = "Số điện thoại";
            CustomerForEdit = new sStore_T_Customer();
            CustomerForEdit.Name = "Tên khách hàng";
            CustomerForEdit.Phone = "Số điện thoại";
            SelectedItem = new sStore_T_ReturnOrder();
            SelectedProduct = new sStore_T_Product();
            Items = new ObservableCollection<sStore_T_ReturnOrder>();
            DetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();
            CartProducts = new ObservableCollection<sStore_T_Product>();
            // Services are fetched once here rather than per use, so they must be registered
            // before the first instance is built.
            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
        }

        /// <summary>
        /// Each read asks DependencyService again and, if nothing is registered, builds a fresh
        /// default store, so no state should be expected to survive between reads of these
        /// properties.
        /// </summary>
        public sStore_IDataStore<sStore_T_User> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_User>>() ?? new sStore_T_UserDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrder> DataStoreReturnOrder => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrder>>() ?? new sStore_ReturnOrderDataStore();
        public sStore_IDataStore<sStore_T_ReturnOrderList> DataStoreReturnOrderList => DependencyService.Get<sStore_IDataStore<sStore_T_ReturnOrderList>>() ?? new sStore_ReturnOrderListDataStore();

        /// <summary>
        /// Every bindable property follows the same pattern: SetProperty stores the value and
        /// returns true only on change, and only then is the extra change notification raised.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged(nameof(PageTitle)); }
        }
        public bool? IsEditLoaded
        {
            get { return _isEditLoaded; }
            set { if (SetProperty(ref _isEditLoaded, value)) RaisePropertyChanged(nameof(IsEditLoaded)); }
        }
        public sStore_Table Table
        {
            get { return _table; }
            set { if (SetProperty(ref _table, value)) RaisePropertyChanged(nameof(Table)); }
        }
        public sStore_Table TableForEdit
        {
            get { return _tableForEdit; }
            set { if (SetProperty(ref _tableForEdit, value)) RaisePropertyChanged(nameof(TableForEdit)); }
        }
        public string OrderNo
        {
            get { return _orderNo; }
            set { if (SetProperty(ref _orderNo, value)) RaisePropertyChanged(nameof(OrderNo)); }
        }
        public sStore_T_Customer Customer
        {
            get { return _customer; }
            set { if (SetProperty(ref _customer, value)) RaisePropertyChanged(nameof(Customer)); }
        }
        public sStore_T_Customer CustomerForEdit
        {
            get { return _customerForEdit; }
            set { if (SetProperty(ref _customerForEdit, value)) RaisePropertyChanged(nameof(CustomerForEdit)); }
        }
        public sStore_T_Product SelectedProduct
        {
            get { return _selectedProduct; }
            set { if (SetProperty(ref _selectedProduct, value)) RaisePropertyChanged(nameof(SelectedProduct)); }
        }
        public ObservableCollection<sStore_T_Product> Products
        {
            get { return _products; }
            set { if (SetProperty(ref _products, value)) RaisePropertyChanged(nameof(Products)); }
        }
        public ObservableCollection<sStore_T_Product> CartProducts
        {
            get { return _productCart; }
            set { if (SetProperty(ref _productCart, value)) RaisePropertyChanged(nameof(CartProducts)); }
        }
        public string TotalAmount
        {
            get { return _totalAmount; }
            set { if (SetProperty(ref _totalAmount, value)) RaisePropertyChanged(nameof(TotalAmount)); }
        }
        public string AddCartQuantity
        {
            get { return _addCartQuantity; }
            set { if (SetProperty(ref _addCartQuantity, value)) RaisePropertyChanged(nameof(AddCartQuantity)); }
        }
        public string EditCartQuantity
        {
            get { return _editCartQuantity; }
            set { if (SetProperty(ref _editCartQuantity, value)) RaisePropertyChanged(nameof(EditCartQuantity)); }
        }
        public sStore_T_ReturnOrder SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged(nameof(SelectedItem)); }
        }
        public ObservableCollection<sStore_T_ReturnOrder> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged(nameof(Items)); }
        }
        public sStore_T_ReturnOrderDetailEx SelectedDetailItem
        {
            get { return _selectedDetailItem; }
            set { if (SetProperty(ref _selectedDetailItem, value)) RaisePropertyChanged(nameof(SelectedDetailItem)); }
        }
        public ObservableCollection<sStore_T_ReturnOrderDetailEx> DetailItems
        {
            get { return _detailItems; }
            set { if (SetProperty(ref _detailItems, value)) RaisePropertyChanged(nameof(DetailItems)); }
        }
        public ObservableCollection<sStore_T_ReturnOrder> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) RaisePropertyChanged(nameof(CurItems)); }
        }
        /// <summary>
        /// Each command property is expression-bodied, so every read creates a new Command; any
        /// state a command needs lives in the view model's fields, never in the lambda.
        /// </summary>
        public ICommand InitOrderCommand => new Command(async e =>
        {
            // IsBusy is the shared re-entrancy guard for the loading commands; a second tap while
            // one runs is dropped.
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                PageTitle = "Đặt đơn bán hàng";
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
        /// Rebuilds Items from all stored return orders, keeping only those whose IdProductOwner
        /// equals the current client's Id, newest first.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async e =>
        {
            if (IsBusy) return;
            IsBusy = true;
            // Clears the selection before reloading so a stale order from the previous list is not
            // acted on.
            SelectedItem = new sStore_T_ReturnOrder();
            try
            {
                var getItems = await DataStoreReturnOrder.GetItemsAsync();

                // Items is replaced rather than cleared so the binding sees a new collection
                // reference.
                Items = new ObservableCollection<sStore_T_ReturnOrder>();
                foreach (var item in getItems)
                {
                    if (sStoreAppUserInfo.CurClient.Id == item.IdProductOwner)
                    {
                        Items.Add(item);
                    }
                }

                // Sorted by OrderDate descending: orders dated the 3rd, 1st and 2nd end up as 3rd,
                // 2nd, 1st. The filtered list is rebuilt into another new collection so the view
                // receives the ordered one.
                Items = new ObservableCollection<sStore_T_ReturnOrder>(Items.OrderByDescending(s => s.OrderDate));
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
        /// Loads the lines of SelectedItem for the print page, copying only Code, Name, Quantity
        /// and Unit into fresh detail objects; price fields are not copied.
        /// </summary>
        public ICommand LoadPrintDataCommand => new Command(async e =>
        {
            // Runs at most once per arming: ViewDetailCommand, EditCommand and the print submit
            // branches set IsEditLoaded to false before navigating, which lets exactly one load
            // through.
            if (IsEditLoaded == true)
            {
                return;
            }

            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // This overload takes the order Id, two date strings both set to the current time
                // in the dd-MM-yyyy HH:mm:ss form, and the grouping key "group".
                var getItems = await DataStoreReturnOrderDetailEx.GetItemsAsync(
                    SelectedItem.Id,
                    DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"),
                    DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"),
                    "group"
                    );

                // DetailItems is cleared in place, so any view bound to it keeps the same
                // collection and sees the removals and additions.
                DetailItems.Clear();
                foreach (var x in getItems)
                {
                    // Display defaults are set per row: ChosenColor "White" and IsDisplayExtra
                    // false.
                    var item = new sStore_T_ReturnOrderDetailEx();
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    item.Code = x.Code;
                    item.Name = x.Name;
                    item.Quantity = x.Quantity;
                    item.Unit = x.Unit;
                    DetailItems.Add(item);
                }

                IsEditLoaded = true;
            }
            catch (Exception)
            {
                IsEditLoaded = false;
            }
            finally
            {
                // The finally block runs after either branch, so IsEditLoaded always ends as true
                // and a further call returns early until something resets it to false.
                IsEditLoaded = true;
                IsBusy = false;
            }
        });
        /// <summary>
        /// Loads SelectedItem's lines for editing, fills CustomerForEdit from the order header, and
        /// computes the edit totals.
        /// </summary>
        public ICommand LoadEditDataCommand => new Command(async e =>
        {
            if (IsEditLoaded == true)
            {
                return;
            }

            if (IsBusy) return;
            IsBusy = true;
            // Setting this title switches the view model into edit mode for AddProductCommand; it
            // must be set before the product chooser is opened.
            PageTitle = "Chỉnh sửa đơn hàng";
            try
            {
                // Unlike the print load, the returned objects are added as they are, so their
                // prices and product Ids stay available for the resubmit in
                // ChooseEditActionCommand.
                var getItems = await DataStoreReturnOrderDetailEx.GetItemsAsync(SelectedItem.Id, "group");

                DetailItems.Clear();
                foreach (var x in getItems)
                {
                    x.ChosenColor = "White";
                    x.IsDisplayExtra = false;
                    DetailItems.Add(x);
                }
                //Get customer
                CustomerForEdit.Id = SelectedItem.IdProductOwner.Value;
                // The CustomerForEdit object is updated in place, not replaced. On the line above,
                // IdProductOwner.Value throws when the order has no owner, and the catch and
                // finally then run with the name and phone still unset.
                CustomerForEdit.Name = SelectedItem.CustomerName;
                CustomerForEdit.Phone = SelectedItem.CustomerPhone;
                // TotalAmount is the sum of PriceOut × Quantity over all lines: lines of 3 × 15000
                // and 1 × 5000 give 50000, which is passed as a string to
                // UString.ConvertToVNNumber with 0 as the second argument. EditCartQuantity sums
                // the quantities the same way, 4 in this case.
                TotalAmount = UString.ConvertToVNNumber(DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
                IsEditLoaded = true;
            }
            catch (Exception)
            {
                IsEditLoaded = false;
            }
            finally
            {
                IsEditLoaded = true;
                IsBusy = false;
            }
        });
        /// <summary>
        /// Opens the customer picker; any navigation failure is swallowed.
        /// </summary>
        public ICommand AddCustomerCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerView("Chọn khách hàng"));
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// The product chooser receives a different caption depending on whether PageTitle holds
        /// the edit title set by LoadEditDataCommand; any other title opens it in create mode.
        /// </summary>
        public ICommand AddProductCommand => new Command(async (e) =>
        {
            if (PageTitle == "Chỉnh sửa đơn hàng")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductChooseView("Chỉnh sửa đơn bán hàng"));
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductChooseView("Đặt đơn bán hàng"));
            }
        });
        /// <summary>
        /// The parameter may be either a cart product or an edit detail line. Each try block casts
        /// with as, so for the other type the cast yields null, the property access throws, and the
        /// empty catch skips that block including its total.
        /// </summary>
        public ICommand DecreaseCommand => new Command((e) =>
        {
            try
            {
                // Quantity never drops below 1 here: 2 becomes 1, and 1 stays 1; removing a line
                // is left to DeleteItemCommand.
                if ((e as sStore_T_Product).Quantity >= 2)
                {
                    (e as sStore_T_Product).Quantity -= 1;
                }
                // The cart total is recomputed from every cart item rather than adjusted by one,
                // so it stays consistent with the collection.
                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString(), 0);
            }
            catch
            {
            }

            // Same floor-at-one rule for edit lines, recomputing EditCartQuantity from all
            // DetailItems.
            try
            {
                if ((e as sStore_T_ReturnOrderDetailEx).Quantity >= 2)
                {
                    (e as sStore_T_ReturnOrderDetailEx).Quantity -= 1;
                }
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
            }
            catch
            {
            }
        });
        /// <summary>
        /// Mirrors DecreaseCommand with no upper bound: a quantity of 5 becomes 6, and only the
        /// block matching the parameter type updates its total.
        /// </summary>
        public ICommand IncreaseCommand => new Command((e) =>
        {
            
            try
            {
                (e as sStore_T_Product).Quantity += 1;
                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString(), 0);
            }
            catch
            {
            }

            try
            {
                (e as sStore_T_ReturnOrderDetailEx).Quantity += 1;
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
            }
            catch
            {
            }
            
        });
        /// <summary>
        /// Remove with a null argument matches nothing and does not throw, so both totals are
        /// recomputed whichever type the parameter is.
        /// </summary>
        public ICommand DeleteItemCommand => new Command(async (e) =>
        {
            try
            {
                CartProducts.Remove(e as sStore_T_Product);
                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString(), 0);
            }
            catch
            {
            }

            try
            {
                DetailItems.Remove(e as sStore_T_ReturnOrderDetailEx);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
            }
            catch
            {
            }

        });
        /// <summary>
        /// Action sheet for the new-order cart. It returns the chosen button text; the cancel text
        /// matches no branch and does nothing, and null returns at once.
        /// </summary>
        public ICommand ChooseActionCommand => new Command(async (e) =>
        {
            var result = await Application.Current.MainPage.DisplayActionSheet(
                "Xử lý đơn hàng",
                "Đóng", //cancel
                null, //destruction
                "Ghi nhận đơn hàng",
                "In phiếu và thanh toán",
                "Xóa danh sách"
                );
            #region
            if (result == null)
            {
                return;
            }
            #endregion

            #region
            // Record-only branch: validates, submits the cart as a new order, and on success
            // resets the cart form.
            if (result.Equals("Ghi nhận đơn hàng"))
            {
                // Starts as Guid.Empty and is overwritten inside the loop with Customer.Id; the
                // empty-cart check below guarantees at least one pass.
                Guid? idCus = Guid.Empty;

                #region
                // A Name still equal to the constructor's placeholder means no customer was
                // chosen.
                if (Customer == null || Customer.Name == "Tên khách hàng")
                {
                    _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                    return;
                }
                #endregion

                #region
                // Submitting an empty cart is refused before anything is built.
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }
                #endregion

                var orderList = new sStore_T_ReturnOrderList();
                try
                {
                    orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                    // One detail line per cart product; every line carries the customer's Id as
                    // IdProductOwner.
                    foreach (var x in CartProducts)
                    {
                        var item = new sStore_T_ReturnOrderDetailEx();
                        idCus = item.IdProductOwner = Customer.Id;
                        item.IdProduct = x.Id;
                        item.Tag = "";
                        item.PriceOut = x.PriceOut;
                        item.Quantity = x.Quantity;
                        // Amount is the line total, for example PriceOut 15000 × Quantity 3 =
                        // 45000.
                        item.Amount = x.PriceOut * x.Quantity;
                        orderList.ReturnOrderDetailList.Add(item);
                    }

                    var date = DateTime.Now;

                    orderList.ReturnOrder = new sStore_T_ReturnOrder();
                    // Guid.Empty as the header Id marks this as a new order, in contrast to the
                    // edit path, which sends the existing Id.
                    orderList.ReturnOrder.Id = Guid.Empty;
                    // The custom format writes a literal S followed by fourteen digits for year,
                    // month, day, hour, minute and second, so two orders submitted in the same
                    // second get the same number.
                    orderList.ReturnOrder.OrderNo = date.ToString("SyyyyMMddHHmmss");
                    orderList.ReturnOrder.IsExpanded = false;
                    orderList.ReturnOrder.IsFinished = false;
                    orderList.ReturnOrder.CreationDate = date;
                    orderList.ReturnOrder.CreationDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.OrderDate = date;
                    orderList.ReturnOrder.OrderDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                    orderList.ReturnOrder.IdProductOwner = idCus;

                    // Header and lines travel together in one sStore_T_ReturnOrderList.
                    var addOrderResult = await DataStoreReturnOrderList.AddItemAsync(orderList);

                    // Only this exact ReturnCode counts as success; any other code leaves the cart
                    // and customer as they were and shows no message.
                    if (addOrderResult.ReturnCode == "Thành công")
                    {
                        // Replacing CartProducts and Customer with new objects, and restoring the
                        // placeholder names, returns the form to its initial state for the next
                        // order.
                        CartProducts = new ObservableCollection<sStore_T_Product>();
                        IsBusy = false;
                        Customer = new sStore_T_Customer();
                        Customer.Name = "Tên khách hàng";
                        Customer.Phone = "Số diện thoại";
                        AddCartQuantity = "0";
                        _toastService.ShortAlert("Ghi nhận đơn hàng thành công");
                    }
                }
                catch(Exception ex)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(ex.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else if (result.Equals("In phiếu và thanh toán"))
            {
                // Print-and-pay branch: identical validation and payload to the record branch, but
                // on success it keeps the cart and moves to the print page.
                Guid? idCus = Guid.Empty;

                #region
                if (Customer == null || Customer.Name == "Tên khách hàng")
                {
                    _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                    return;
                }
                #endregion

                #region
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }
                #endregion

                // The order is saved here before printing; PrintAndSaveOrder later marks this
                // stored order finished.
                var orderList = new sStore_T_ReturnOrderList();
                try
                {
                    orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                    foreach (var x in CartProducts)
                    {
                        var item = new sStore_T_ReturnOrderDetailEx();
                        idCus = item.IdProductOwner = Customer.Id;
                        item.IdProduct = x.Id;
                        item.Tag = "";
                        item.PriceOut = x.PriceOut;
                        item.Quantity = x.Quantity;
                        item.Amount = x.PriceOut * x.Quantity;
                        orderList.ReturnOrderDetailList.Add(item);
                    }

                    var date = DateTime.Now;

                    orderList.ReturnOrder = new sStore_T_ReturnOrder();
                    orderList.ReturnOrder.Id = Guid.Empty;
                    orderList.ReturnOrder.OrderNo = date.ToString("SyyyyMMddHHmmss");
                    orderList.ReturnOrder.IsExpanded = false;
                    orderList.ReturnOrder.IsFinished = false;
                    orderList.ReturnOrder.CreationDate = date;
                    orderList.ReturnOrder.CreationDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.OrderDate = date;
                    orderList.ReturnOrder.OrderDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                    orderList.ReturnOrder.IdProductOwner = idCus;

                    var addOrderResult = await DataStoreReturnOrderList.AddItemAsync(orderList);

                    if (addOrderResult.ReturnCode == "Thành công")
                    {
                        // Resetting IsEditLoaded lets LoadPrintDataCommand run once on the print
                        // page.
                        IsEditLoaded = false;
                        // SelectedItem now refers to the stored order, whose Id the print page
                        // uses to load its lines and which PrintAndSaveOrder updates.
                        SelectedItem = addOrderResult.ReturnOrder;
                        PageTitle = "Đặt đơn bán hàng";
                        // PageTitle is set to the create title just before this, which makes
                        // PrintAndSaveOrder reset the cart form after payment.
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderPrintView());
                    }
                }
                catch (Exception exx)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exx.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else if (result.Equals("Xóa danh sách"))
            {
                // Empties the cart collection in place.
                CartProducts.Clear();
            }
            #endregion
        });
        /// <summary>
        /// Action sheet for editing an existing order; it resubmits DetailItems with
        /// CustomerForEdit.
        /// </summary>
        public ICommand ChooseEditActionCommand => new Command(async (e) =>
        {
            var result = await Application.Current.MainPage.DisplayActionSheet(
                "Xử lý đơn hàng",
                "Đóng", //cancel
                null, //destruction
                "Ghi nhận đơn hàng",
                "Xóa danh sách"
                );
            #region
            if (result == null)
            {
                return;
            }
            #endregion

            #region
            if (result.Equals("Ghi nhận đơn hàng"))
            {
                Guid? idCus = Guid.Empty;

                #region
                // Same placeholder test as the create path, applied to CustomerForEdit, which
                // LoadEditDataCommand filled from the order.
                if (CustomerForEdit == null || CustomerForEdit.Name == "Tên khách hàng")
                {
                    _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                    return;
                }
                #endregion

                #region
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }
                #endregion

                var orderList = new sStore_T_ReturnOrderList();
                try
                {
                    orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                    // Lines are rebuilt from DetailItems, carrying IdProduct, Code and Name, with
                    // Amount recomputed from the possibly edited quantity, for example 2 × 20000 =
                    // 40000.
                    foreach (var x in DetailItems)
                    {
                        var item = new sStore_T_ReturnOrderDetailEx();
                        idCus = item.IdProductOwner = CustomerForEdit.Id;
                        item.IdProduct = x.IdProduct;
                        item.Code = x.Code;
                        item.Name = x.Name;
                        item.Tag = "";
                        item.PriceOut = x.PriceOut;
                        item.Quantity = x.Quantity;
                        item.Amount = x.PriceOut * x.Quantity;
                        orderList.ReturnOrderDetailList.Add(item);
                    }

                    var date = DateTime.Now;

                    orderList.ReturnOrder = new sStore_T_ReturnOrder();
                    // The existing order's Id is sent instead of Guid.Empty; OrderNo and both
                    // dates below are still regenerated from the current time.
                    orderList.ReturnOrder.Id = SelectedItem.Id;
                    orderList.ReturnOrder.OrderNo = date.ToString("SyyyyMMddHHmmss");
                    orderList.ReturnOrder.IsExpanded = false;
                    orderList.ReturnOrder.IsFinished = false;
                    orderList.ReturnOrder.CreationDate = date;
                    orderList.ReturnOrder.CreationDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.OrderDate = date;
                    orderList.ReturnOrder.OrderDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                    orderList.ReturnOrder.IdProductOwner = idCus;

                    var addOrderResult = await DataStoreReturnOrderList.AddItemAsync(orderList);

                    // On success the edit form is reset to placeholders and the edit page is
                    // popped.
                    if (addOrderResult.ReturnCode == "Thành công")
                    {
                        DetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();
                        CustomerForEdit = new sStore_T_Customer();
                        CustomerForEdit.Name = "Tên khách hàng";
                        CustomerForEdit.Phone = "Số diện thoại";
                        EditCartQuantity = "0"; 
                        _toastService.ShortAlert("Ghi nhận đơn hàng thành công");
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                catch (Exception exx)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exx.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else if (result.Equals("In phiếu và thanh toán"))
            {
                Guid? idCus = Guid.Empty;

                #region
                if (CustomerForEdit == null || CustomerForEdit.Name == "Tên khách hàng")
                {
                    _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                    return;
                }
                #endregion

                #region
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }
                #endregion

                var orderList = new sStore_T_ReturnOrderList();
                try
                {
                    orderList.ReturnOrderDetailList = new List<sStore_T_ReturnOrderDetailEx>();
                    foreach (var x in DetailItems)
                    {
                        var item = new sStore_T_ReturnOrderDetailEx();
                        idCus = item.IdProductOwner = CustomerForEdit.Id;
                        item.IdProduct = x.IdProduct;
                        item.Code = x.Code;
                        item.Name = x.Name;
                        item.Tag = "";
                        item.PriceOut = x.PriceOut;
                        item.Quantity = x.Quantity;
                        item.Amount = x.PriceOut * x.Quantity;
                        orderList.ReturnOrderDetailList.Add(item);
                    }
                    var date = DateTime.Now;

                    orderList.ReturnOrder = new sStore_T_ReturnOrder();
                    orderList.ReturnOrder.Id = SelectedItem.Id;
                    orderList.ReturnOrder.OrderNo = date.ToString("SyyyyMMddHHmmss");
                    orderList.ReturnOrder.IsExpanded = false;
                    orderList.ReturnOrder.IsFinished = false;
                    orderList.ReturnOrder.CreationDate = date;
                    orderList.ReturnOrder.CreationDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.OrderDate = date;
                    orderList.ReturnOrder.OrderDateEx = date.ToString("dd-MM-yyyy HH:mm:ss");
                    orderList.ReturnOrder.IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson;
                    orderList.ReturnOrder.IdProductOwner = idCus;

                    var addOrderResult = await DataStoreReturnOrderList.AddItemAsync(orderList);

                    if (addOrderResult.ReturnCode == "Thành công")
                    {
                        IsEditLoaded = false;
                        SelectedItem = addOrderResult.ReturnOrder;
                        PageTitle = "Chỉnh sửa đơn bán hàng";
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderPrintView());
                    }
                }
                catch (Exception exx)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(exx.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else if (result.Equals("Xóa danh sách"))
            {
                // Clears the edit lines in place and zeroes the displayed quantity.
                DetailItems.Clear();
                EditCartQuantity = "0";
            }
            #endregion
        });
        /// <summary>
        /// Re-arms the one-shot loader so the detail page loads SelectedItem's lines afresh.
        /// </summary>
        public ICommand ViewDetailCommand => new Command(async (e) =>
        {
            IsEditLoaded = false;
            await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReturnOrDetailView(SelectedItem));
        });
        /// <summary>
        /// Finishes payment for SelectedItem: marks it finished, saves it, then resets the create
        /// or edit form chosen by the current PageTitle and prints data. It is async void, so
        /// callers cannot await it or observe its exceptions.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // The finished flag is set on the shared object before the update call, so it
                // stays set locally even if the store reports failure.
                SelectedItem.IsFinished = true;
                var updateResult = await DataStoreReturnOrder.UpdateItemAsync(SelectedItem);

                if (updateResult == true)
                {
                    try
                    {
                        // The paid order leaves the list only after the store confirms the update.
                        Items.Remove(SelectedItem);

                        // A title matching neither create nor edit mode skips both the reset and
                        // the print, although the order is already saved as finished.
                        if (PageTitle == "Đặt đơn bán hàng")
                        {
                            CartProducts = new ObservableCollection<sStore_T_Product>();
                            IsBusy = false;
                            Customer = new sStore_T_Customer();
                            Customer.Name = "Tên khách hàng";
                            Customer.Phone = "Số diện thoại";
                            AddCartQuantity = "0";

                            try
                            {
                                // Printing runs after the cart reset, so a printer failure still
                                // leaves the order paid and the form cleared, and only the toast
                                // differs.
                                await _blueToothService.PrintData("P80C", data);

                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch(Exception)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }
                        else if (PageTitle == "Chỉnh sửa đơn bán hàng")
                        {
                            // Edit-mode counterpart: clears DetailItems, CustomerForEdit and
                            // EditCartQuantity, then prints the same way.
                            DetailItems = new ObservableCollection<sStore_T_ReturnOrderDetailEx>();
                            IsBusy = false;
                            CustomerForEdit = new sStore_T_Customer();
                            CustomerForEdit.Name = "Tên khách hàng";
                            CustomerForEdit.Phone = "Số diện thoại";
                            EditCartQuantity = "0";
                            try
                            {
                                await _blueToothService.PrintData("P80C", data);

                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch (Exception)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }
                    }
                    catch (Exception exx)
                    {

                        _toastService.ShortAlert(exx.Message);
                    }
                }
            }
            catch (Exception e)
            {
                _toastService.ShortAlert(e.Message);
            }
            // Reached on every path, including failed updates, so the print page is always closed.
            await Application.Current.MainPage.Navigation.PopAsync();//Back to previous Page
        }
        /// <summary>
        /// Re-arms IsEditLoaded so LoadEditDataCommand runs once on the edit page for the current
        /// SelectedItem.
        /// </summary>
        public ICommand EditCommand => new Command(async (e) =>
        {
            IsEditLoaded = false;
            await Application.Current.MainPage.Navigation.PushAsync(new sStore_ReturnOrderEditView());
        });
        /// <summary>
        /// Cancelling reuses the finished flag: the order is saved with IsFinished true and removed
        /// from Items only if the update returns true.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                SelectedItem.IsFinished = true;
                var updateResult = await DataStoreReturnOrder.UpdateItemAsync(SelectedItem);

                if (updateResult == true)
                {
                    Items.Remove(SelectedItem);
                    _toastService.ShortAlert("Đã hủy đơn hàng");
                }
            }
            catch (Exception ex)
            {
                _toastService.ShortAlert(ex.Message);
            }
        });
        /// <summary>
        /// Looks up one order by the OrderNo text, clearing the list first, and shows a dialog with
        /// the error message on failure.
        /// </summary>
        public ICommand LoadOrderCommand => new Command(async e =>
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                Items.Clear();
                // The fetched order replaces SelectedItem, which the detail, edit and print
                // commands then act on.
                SelectedItem = await DataStoreReturnOrder.GetItemAsync(OrderNo);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", ex.Message, "Đóng");
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// Marks SelectedItem finished and pops the page without checking the update's result; the
        /// toast is shown only if both awaited calls complete without throwing.
        /// </summary>
        public ICommand ConfirmShippingCommand => new Command(async (e) =>
        {
            try
            {
                SelectedItem.IsFinished = true;
                await DataStoreReturnOrder.UpdateItemAsync(SelectedItem);
                await Application.Current.MainPage.Navigation.PopAsync();
                _toastService.ShortAlert("Đã giao hàng");
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Pops the current page and swallows any navigation exception.
        /// </summary>
        public ICommand CloseCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });
    }
}
