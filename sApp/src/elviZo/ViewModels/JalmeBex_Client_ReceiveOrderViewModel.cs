/*
 * Backs the client-side sales order screens: a new-order cart of JalmeBex_T_Product items, an edit
 * list of JalmeBex_T_ReceiveOrderDetailEx rows loaded for SelectedItem, the list of the current
 * client's orders, and a single-order lookup for shipping. The commands share state through
 * SelectedItem, the two customer fields, CartProducts, DetailItems and the formatted quantity and
 * total strings. They persist through data stores resolved from DependencyService, falling back to
 * concrete store classes. PageTitle doubles as a mode marker, and IsEditLoaded makes the detail
 * rows load once per order until something resets it. A print-and-pay choice saves the order and
 * puts the stored order in SelectedItem; PrintAndSaveOrder marks that order finished, clears the
 * active form, sends the receipt bytes over Bluetooth and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using elviZo.Models;
using System.Linq;
using elviZo.Azures;
using elviZo.Views;
using Plugin.Media.Abstractions;
using Plugin.Media;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_Client_ReceiveOrderViewModel))]


namespace elviZo.ViewModels
{
    /// <summary>
    /// The commands are read-only properties that build a new Command object on every read, and
    /// every command works on the same fields. Whatever one screen leaves in SelectedItem,
    /// PageTitle, IsEditLoaded or the customer fields is therefore what the next command on this
    /// instance sees. The assembly attribute above the namespace registers this type with
    /// DependencyService.
    /// </summary>
    public class JalmeBex_Client_ReceiveOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor; the commands report validation failures, server errors
        /// and success through it, mostly as short alerts.
        /// </summary>
        private readonly IToastService _toastService;
        /// <summary>
        /// Resolved once in the constructor and used only in PrintAndSaveOrder, which passes it the
        /// receipt bytes with "P80C" as the first argument.
        /// </summary>
        private readonly IBlueToothService _blueToothService;
        private ObservableCollection<JalmeBex_T_ReceiveOrder> _items;
        private string _pageTitle;
        private ObservableCollection<JalmeBex_T_Product> _products;
        private ObservableCollection<JalmeBex_T_Product> _productCart;
        /// <summary>
        /// Formatted sum of the Quantity of every row in DetailItems. The edit-list commands
        /// recompute it after each change, and "0" is written after a successful edit save or edit
        /// print.
        /// </summary>
        private string _editCartQuantity;
        private JalmeBex_T_ReceiveOrder _selectedItem;
        /// <summary>
        /// Formatted sum of the Quantity of every product in CartProducts, the new-order
        /// counterpart of _editCartQuantity; it is reset to "0" after a successful save or print of
        /// a new order.
        /// </summary>
        private string _addCartQuantity;
        /// <summary>
        /// Written only by LoadEditDataCommand, as the formatted sum of PriceIn times Quantity over
        /// the loaded rows; the quantity commands do not update it.
        /// </summary>
        private string _totalAmount;
        private JalmeBex_T_Product _selectedProduct;
        private JalmeBex_T_Customer _customer;
        private ObservableCollection<JalmeBex_T_ReceiveOrder> _curItems;
        private ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx> _detailItems;
        private JalmeBex_T_ReceiveOrderDetailEx _selectedDetailItem;
        /// <summary>
        /// Customer for the edit screen, kept apart from _customer so editing an existing order
        /// does not disturb a new order being built in the cart. The validations treat the name
        /// "Tên khách hàng", which the reset code writes, as no customer chosen.
        /// </summary>
        private JalmeBex_T_Customer _customerForEdit;
        private JalmeBex_T_Table _table;
        private JalmeBex_T_Table _tableForEdit;
        /// <summary>
        /// Order number that LoadOrderCommand uses to fetch a single order.
        /// </summary>
        private string _orderNo;
        private ObservableCollection<JalmeBex_ReceiveShipmentDetail> _shipmentInfoCollection;
        /// <summary>
        /// Starts false rather than null. The load commands test it with == true, so false and null
        /// both let a load run, and only true blocks it.
        /// </summary>
        private bool? _isEditLoaded = false;
        /// <summary>
        /// A concrete store created once per view model, unlike the stores below, which are
        /// resolved again on every read.
        /// </summary>
        public JalmeBex_ReceiveOrderDetailExDataStore DataStoreReceiveOrderDetailEx = new JalmeBex_ReceiveOrderDetailExDataStore();
        /// <summary>
        /// SelectedItem and SelectedProduct start as empty objects, and the three working
        /// collections start empty. Commands that read SelectedItem.Id or call Add, Clear or Sum on
        /// these collections therefore do not meet null on first use. Products, CurItems,
        /// ShipmentInfoCollection, Customer and CustomerForEdit stay null until assigned, and a
        /// null customer makes the save actions stop with a toast.
        /// </summary>
        public JalmeBex_Client_ReceiveOrderViewModel()
        {
            SelectedItem = new JalmeBex_T_ReceiveOrder();
            SelectedProduct = new JalmeBex_T_Product();
            Items = new ObservableCollection<JalmeBex_T_ReceiveOrder>();
            DetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
            _toastService = DependencyService.Get<IToastService>();
           _blueToothService = DependencyService.Get<IBlueToothService>();
        }
        /// <summary>
        /// Each read asks DependencyService again and, when nothing is registered for the
        /// interface, builds a fresh store object, so callers should not expect the same instance
        /// across reads; the two properties below behave the same way.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_User> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_User>>() ?? new JalmeBex_UserDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder> DataStoreReceiveOrder => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder>>() ?? new JalmeBex_ReceiveOrderDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();
        /// <summary>
        /// Besides serving as the page heading, the title is a mode marker: AddProductCommand and
        /// PrintAndSaveOrder compare it with fixed strings to choose the new-order or the edit
        /// path. Any change to these literals must be made in every place they are compared. The
        /// name is raised only when SetProperty reports a change, and every property below follows
        /// the same pattern.
        /// </summary>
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
        /// <summary>
        /// True once the detail rows for SelectedItem are in DetailItems; LoadEditDataCommand and
        /// LoadPrintDataCommand return at once while it is true. EditCommand, ViewDetailCommand and
        /// the successful print-and-pay branches set it back to false, so the next load reads the
        /// order again.
        /// </summary>
        public bool? IsEditLoaded
        {
            get { return _isEditLoaded; }
            set
            {
                if (SetProperty(ref _isEditLoaded, value))
                {
                    RaisePropertyChanged("IsEditLoaded");
                }
            }
        }
        public JalmeBex_T_Table Table
        {
            get { return _table; }
            set
            {
                if (SetProperty(ref _table, value))
                {
                    RaisePropertyChanged("Table");
                }
            }
        }
        public JalmeBex_T_Table TableForEdit
        {
            get { return _tableForEdit; }
            set
            {
                if (SetProperty(ref _tableForEdit, value))
                {
                    RaisePropertyChanged("TableForEdit");
                }
            }
        }
        public string OrderNo
        {
            get { return _orderNo; }
            set
            {
                if (SetProperty(ref _orderNo, value))
                {
                    RaisePropertyChanged("OrderNo");
                }
            }
        }
        public JalmeBex_T_Customer Customer
        {
            get { return _customer; }
            set
            {
                if (SetProperty(ref _customer, value))
                {
                    RaisePropertyChanged("Customer");
                }
            }
        }
        public JalmeBex_T_Customer CustomerForEdit
        {
            get { return _customerForEdit; }
            set
            {
                if (SetProperty(ref _customerForEdit, value))
                {
                    RaisePropertyChanged("CustomerForEdit");
                }
            }
        }
        public JalmeBex_T_Product SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                {
                    RaisePropertyChanged("SelectedProduct");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Product> Products
        {
            get { return _products; }
            set
            {
                if (SetProperty(ref _products, value))
                {
                    RaisePropertyChanged("Products");
                }
            }
        }
        /// <summary>
        /// The new-order cart. Its products carry the quantities edited by IncreaseCommand and
        /// DecreaseCommand, and the save branches of ChooseActionCommand turn each one into a
        /// detail row.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Product> CartProducts
        {
            get { return _productCart; }
            set
            {
                if (SetProperty(ref _productCart, value))
                {
                    RaisePropertyChanged("CartProducts");
                }
            }
        }
        public string TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (SetProperty(ref _totalAmount, value))
                {
                    RaisePropertyChanged("TotalAmount");
                }
            }
        }
        public string AddCartQuantity
        {
            get { return _addCartQuantity; }
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                {
                    RaisePropertyChanged("AddCartQuantity");
                }
            }
        }
        public string EditCartQuantity
        {
            get { return _editCartQuantity; }
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                {
                    RaisePropertyChanged("EditCartQuantity");
                }
            }
        }
        /// <summary>
        /// The order that the edit, print, delete and shipping commands act on. A successful
        /// print-and-pay save and LoadOrderCommand replace it, while PrintAndSaveOrder,
        /// DeleteCommand and ConfirmShippingCommand set its IsFinished flag in place.
        /// </summary>
        public JalmeBex_T_ReceiveOrder SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }
        /// <summary>
        /// Orders of the current client, newest first after LoadDataCommand. DeleteCommand and
        /// PrintAndSaveOrder remove the selected order from it, and LoadOrderCommand clears it.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ReceiveOrder> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }
        public JalmeBex_T_ReceiveOrderDetailEx SelectedDetailItem
        {
            get { return _selectedDetailItem; }
            set
            {
                if (SetProperty(ref _selectedDetailItem, value))
                {
                    RaisePropertyChanged("SelectedDetailItem");
                }
            }
        }
        /// <summary>
        /// Rows of the order being edited or printed. LoadEditDataCommand fills IdProduct and
        /// PriceIn, which the edit save branches copy into the saved rows; LoadPrintDataCommand
        /// fills only display fields.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx> DetailItems
        {
            get { return _detailItems; }
            set
            {
                if (SetProperty(ref _detailItems, value))
                {
                    RaisePropertyChanged("DetailItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ReceiveOrder> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged("CurItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_ReceiveShipmentDetail> ShipmentInfoCollection
        {
            get { return _shipmentInfoCollection; }
            set
            {
                if (SetProperty(ref _shipmentInfoCollection, value))
                {
                    RaisePropertyChanged("ShipmentInfoCollection");
                }
            }
        }
        #region Command to Add Order
        /// <summary>
        /// Sets the new-order title that AddProductCommand and PrintAndSaveOrder look for. The
        /// IsBusy check makes a second run return without effect while a command is busy.
        /// </summary>
        public ICommand InitOrderCommand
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
                        PageTitle = "Đặt đơn hàng bán";
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Rebuilds Items from every order the store returns, keeping only those whose
        /// IdProductOwner equals the current client's Id. SelectedItem is first replaced by an
        /// empty order.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    SelectedItem = new JalmeBex_T_ReceiveOrder();
                    try
                    {
                        var items = await DataStoreReceiveOrder.GetItemsAsync();
                        // Items is replaced before the loop. If the loop throws, the list holds
                        // the rows added so far, unsorted; if the store call throws, the previous
                        // Items stays.
                        Items = new ObservableCollection<JalmeBex_T_ReceiveOrder>();
                        foreach (var item in items)
                        {
                            if (JalmeBexAppUserInfo.CurClient.Id == item.IdProductOwner)

                            {
                                Items.Add(item);
                            }
                        }
                        // Sorting builds a second collection, so bindings see a new Items object.
                        // Example: orders dated on days 1, 3 and 2 end up in the order 3, 2, 1.
                        Items = new ObservableCollection<JalmeBex_T_ReceiveOrder>(Items.OrderByDescending(s => s.OrderDate));
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Loads the rows of SelectedItem for the printable view. Only display fields are copied
        /// (code, name, quantity, unit), with a white ChosenColor and the extra section hidden; no
        /// price or product Id is copied.
        /// </summary>
        public ICommand LoadPrintDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsEditLoaded == true)
                        return;
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // The order's Id selects the rows; the same current timestamp string is
                        // passed as both date arguments, together with the "group" flag.
                        var items = await DataStoreReceiveOrderDetailEx.GetItemsAsync(SelectedItem.Id, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), "group");
                        // Clearing in place keeps the collection object bound to the view, and
                        // only its contents change.
                        DetailItems.Clear();
                        foreach (var item in items)
                        {
                            var receiveOrDetailEx = new JalmeBex_T_ReceiveOrderDetailEx
                            {
                                ChosenColor = "White",
                                IsDisplayExtra = false,
                                Code = item.Code,
                                Name = item.Name,
                                Quantity = item.Quantity,
                                UnitName = item.UnitName
                            };
                            DetailItems.Add(receiveOrDetailEx);
                        }
                        IsEditLoaded = true;
                    }
                    catch (Exception)
                    {
                        IsEditLoaded = false;
                        IsBusy = false;
                    }
                    finally
                    {
                        // Whatever the outcome, IsEditLoaded ends true here, so after a failed
                        // load the command returns at once until something resets the flag.
                        IsEditLoaded = true;
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Loads the rows of SelectedItem for editing and sets the edit title. It copies IdProduct,
        /// and the row Price into PriceIn, so the edit save branches can rebuild the order, and it
        /// fills CustomerForEdit and the two summary strings.
        /// </summary>
        public ICommand LoadEditDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsEditLoaded == true)
                        return;
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    // AddProductCommand checks this edit title. The print-and-pay edit branch
                    // writes a different edit title, and that one is what PrintAndSaveOrder
                    // checks.
                    PageTitle = "Chỉnh sửa đơn hàng";
                    try
                    {
                        // Same query as LoadPrintDataCommand; only the copied fields differ.
                        var items = await DataStoreReceiveOrderDetailEx.GetItemsAsync(SelectedItem.Id, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), "group");
                        DetailItems.Clear();
                        foreach (var item in items)
                        {
                            var receiveOrDetailEx = new JalmeBex_T_ReceiveOrderDetailEx
                            {
                                ChosenColor = "White",
                                IsDisplayExtra = false,
                                Code = item.Code,
                                Name = item.Name,
                                Quantity = item.Quantity,
                                UnitName = item.UnitName,
                                IdProduct = item.IdProduct,
                                PriceIn = item.Price,
                            };
                            DetailItems.Add(receiveOrDetailEx);
                        }
                        // The explicit cast from Guid? throws when the order has no
                        // IdProductOwner. The catch below shows it, and the customer fields and
                        // totals are then left as they were.
                        if (CustomerForEdit == null)
                            CustomerForEdit = new JalmeBex_T_Customer();
                        CustomerForEdit.Id = (Guid)SelectedItem.IdProductOwner;
                        // The customer name is taken from the order itself, so no customer lookup
                        // is made; any name other than the placeholder passes the save
                        // validations.
                        CustomerForEdit.Name = SelectedItem.CustomerName;
                        // The total is PriceIn times Quantity, summed over all rows. Example: rows
                        // priced 10000 with quantity 2 and 5000 with quantity 3 give 20000 + 15000
                        // = 35000 before formatting.
                        TotalAmount = UString.ConvertToVNNumber(DetailItems.Sum(x=>x.PriceIn*x.Quantity).ToString());
                        // Same example: 2 + 3 = 5 items. IncreaseCommand, DecreaseCommand and
                        // DeleteItemCommand keep this count current, but not TotalAmount.
                        EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());
                        IsEditLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        IsEditLoaded = false;
                        IsBusy = false;
                        // The exception message is shown, and the finally below still sets
                        // IsEditLoaded to true.
                        _toastService.ShortAlert(ex.Message);
                    }
                    finally
                    {
                        IsEditLoaded = true;
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Only opens the customer picker; this command does not set Customer or CustomerForEdit
        /// itself.
        /// </summary>
        public ICommand AddCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerView("Chọn khách hàng"));
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the product picker with a heading for the current mode. Only the exact edit title
        /// set by LoadEditDataCommand selects the edit heading; any other title, null included,
        /// gives the new-order one.
        /// </summary>
        public ICommand AddProductCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (PageTitle == "Chỉnh sửa đơn hàng")
                    {
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseView("Chỉnh sửa đơn bán hàng"));
                    }
                    else
                    {
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseView("Đặt đơn hàng bán"));
                    }
                });
            }
        }
        /// <summary>
        /// Lowers the bound row's quantity by one, then recomputes the counter of its list from all
        /// of that list's rows.
        /// </summary>
        public ICommand DecreaseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    // The parameter is either an JalmeBex_T_Product from the new-order cart or an
                    // JalmeBex_T_ReceiveOrderDetailEx from the edit list. "as" yields null for the
                    // other type, and the empty catch swallows the resulting exception, so only
                    // the block that matches the bound type has any effect. The same pattern is
                    // used in IncreaseCommand and DeleteItemCommand.
                    try
                    {
                        var item = e as JalmeBex_T_Product;
                        // A row never drops below 1: quantity 3 becomes 2, and quantity 1 stays 1,
                        // because removing a row is left to DeleteItemCommand.
                        if (item.Quantity >= 2) { item.Quantity = item.Quantity - 1; }
                        // Example: cart quantities 2, 1 and 4 give 7 before formatting.
                        var intQuantity = CartProducts.Sum(x => x.Quantity).ToString();
                        AddCartQuantity = UString.ConvertToVNNumber(intQuantity);
                    }
                    catch { }
                    try
                    {
                        var item2 = e as JalmeBex_T_ReceiveOrderDetailEx;
                        if (item2.Quantity >= 2) { item2.Quantity = item2.Quantity - 1; }
                        var intQuantity2 = DetailItems.Sum(x => x.Quantity).ToString();
                        EditCartQuantity = UString.ConvertToVNNumber(intQuantity2);
                    }
                    catch { }
                });
            }
        }
        /// <summary>
        /// Raises the bound row's quantity by one, with no upper bound, and recomputes the matching
        /// counter as DecreaseCommand does.
        /// </summary>
        public ICommand IncreaseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_Product;
                        item.Quantity = item.Quantity + 1;
                        var intQuantity = CartProducts.Sum(x => x.Quantity).ToString();
                        AddCartQuantity = UString.ConvertToVNNumber(intQuantity);
                    }
                    catch { }
                    try
                    {
                        var item = e as JalmeBex_T_ReceiveOrderDetailEx;
                        item.Quantity = item.Quantity + 1;
                        var intQuantity2 = DetailItems.Sum(x => x.Quantity).ToString();
                        EditCartQuantity = UString.ConvertToVNNumber(intQuantity2);
                    }
                    catch { }
                });
            }
        }
        /// <summary>
        /// Removes the bound row from the list that holds it and recomputes that list's counter;
        /// TotalAmount is not recomputed.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_Product;
                        CartProducts.Remove(item);
                        AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
                    }
                    catch { }
                    try
                    {
                        var item = e as JalmeBex_T_ReceiveOrderDetailEx;
                        DetailItems.Remove(item);
                        EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());
                    }
                    catch { }
                });
            }
        }
        /// <summary>
        /// Action sheet for the new-order cart. Each choice is tested in its own if, and the texts
        /// differ, so at most one branch runs. A null response ends the command, and the cancel
        /// text matches no branch. A validation return leaves the whole command.
        /// </summary>
        public ICommand ChooseActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    var response = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Lưu đơn hàng", "In phiếu và thanh toán", "Xóa danh sách");

                    //----------------------- Button 1 ---------------------------
                    if (response == null) { return; }
                    if (response.Equals("Lưu đơn hàng"))
                    {
                        // The owner Id is overwritten with Customer.Id while each detail row is
                        // built. The cart has already been checked as non-empty, so when the
                        // header is built it holds the customer's Id.
                        Guid? txtIdOwner = new Guid();
                        // A null customer, or the placeholder name written by the reset code,
                        // counts as no customer chosen.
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
                        var vOrder = new JalmeBex_T_ReceiveOrderList();
                        try
                        {
                            vOrder.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                            // Each cart product becomes one detail row, tagged with the customer's
                            // Id as owner and carrying the cart quantity.
                            foreach (var item in CartProducts)
                            {
                                var vReOrDetail = new JalmeBex_T_ReceiveOrderDetailEx
                                {
                                    IdProductOwner = txtIdOwner = Customer.Id,
                                    IdProduct = item.Id,
                                    Tag = "",
                                    PriceIn = item.PriceOut,
                                    Quantity = item.Quantity,
                                    Amount = item.PriceIn * item.Quantity,
                                };
                                vOrder.ReceiveOrderDetailList.Add(vReOrDetail);
                            }
                            // One timestamp feeds the order number and both date pairs, so they
                            // agree. OrderNo is the letter S, which the format copies unchanged,
                            // followed by year, month, day, hour, minute and second as fourteen
                            // digits; the Ex fields hold the same moment as day-month-year text.
                            var time = DateTime.Now;
                            // The header records the current user's IdPerson as receiving person
                            // and the order as unfinished.
                            vOrder.ReceiveOrder = new JalmeBex_T_ReceiveOrder
                            {
                                Id = new Guid(),
                                OrderNo = time.ToString("SyyyyMMddHHmmss"),
                                IsExpanded = false,
                                IsFinished = false,
                                CreationDate = time,
                                CreationDateEx = time.ToString("dd-MM-yyyy HH:mm:ss"),
                                OrderDate = time,
                                OrderDateEx = time.ToString("dd-MM-yyyy HH:mm:ss"),
                                IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson,
                                IdProductOwner = txtIdOwner
                            };
                            // Header and rows go to the store together in one call.
                            var data = await DataStoreReceiveOrderList.AddItemAsync(vOrder);
                            // Success is recognised only by this exact return code text. Any other
                            // code leaves the cart and customer as they are and shows nothing.
                            if (data.ReturnCode == "Thành công")
                            {
                                // The form is reset to an empty cart, a customer holding the
                                // placeholder name and phone that the validations reject, and a
                                // zero counter.
                                CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                                IsBusy = false; Customer = new JalmeBex_T_Customer();
                                Customer.Name = "Tên khách hàng";
                                Customer.Phone = "Số diện thoại";
                                AddCartQuantity = "0";
                                _toastService.ShortAlert("Đã ghi nhận");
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

                    //----------------------- Button 2 ---------------------------
                    if (response.Equals("In phiếu và thanh toán"))
                    {
                        // Print-and-pay for a new order uses the same checks and order build as
                        // the save branch. The cart is not cleared here, because PrintAndSaveOrder
                        // clears it.
                        Guid? txtIdOwner = new Guid();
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
                        var vOrder = new JalmeBex_T_ReceiveOrderList();
                        try
                        {
                            vOrder.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                            foreach (var item in CartProducts)
                            {
                                var vReOrDetail = new JalmeBex_T_ReceiveOrderDetailEx
                                {
                                    IdProductOwner = txtIdOwner = Customer.Id,
                                    IdProduct = item.Id,
                                    Tag = "",
                                    PriceIn = item.PriceIn,
                                    Quantity = item.Quantity,
                                    Amount = item.PriceIn * item.Quantity,
                                };
                                vOrder.ReceiveOrderDetailList.Add(vReOrDetail);
                            }
                            var time = DateTime.Now;
                            vOrder.ReceiveOrder = new JalmeBex_T_ReceiveOrder
                            {
                                Id = new Guid(),
                                OrderNo = time.ToString("SyyyyMMddHHmmss"),
                                IsExpanded = false,
                                IsFinished = false,
                                CreationDate = time,
                                CreationDateEx = time.ToString("dd-MM-yyyy HH:mm:ss"),
                                OrderDate = time,
                                OrderDateEx = time.ToString("dd-MM-yyyy HH:mm:ss"),
                                IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson,
                                IdProductOwner = txtIdOwner
                            };
                            var data = await DataStoreReceiveOrderList.AddItemAsync(vOrder);
                            if (data.ReturnCode == "Thành công")
                            {
                                // Cleared so that LoadPrintDataCommand reads the rows of the newly
                                // saved order.
                                IsEditLoaded = false;
                                // The order returned by the store becomes SelectedItem, which
                                // PrintAndSaveOrder marks finished and removes from Items.
                                SelectedItem = data.ReceiveOrder;
                                // This exact title sends PrintAndSaveOrder into its new-order
                                // branch.
                                PageTitle = "Đặt đơn hàng bán";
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

                    //----------------------- Button 3 ---------------------------
                    if (response.Equals("Xóa danh sách"))
                    {
                        // Only the cart is emptied; the customer stays selected.
                        CartProducts.Clear();
                    }
                });
            }
        }
        /// <summary>
        /// Action sheet for the edit screen. It offers the same three choices as
        /// ChooseActionCommand but works on DetailItems and CustomerForEdit instead of the cart.
        /// </summary>
        public ICommand ChooseEditActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    var response = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Lưu đơn hàng", "In phiếu và thanh toán", "Xóa danh sách");

                    //----------------------- Button 1 ---------------------------
                    if (response == null) { return; }
                    if (response.Equals("Lưu đơn hàng"))
                    {
                        Guid? txtIdOwner = new Guid();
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
                        var vOrder = new JalmeBex_T_ReceiveOrderList();
                        try
                        {
                            vOrder.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                            // Rows are rebuilt from DetailItems with the edited quantities,
                            // carrying IdProduct, Code, Name and PriceIn as loaded by
                            // LoadEditDataCommand.
                            foreach (var item in DetailItems)
                            {
                                var vReOrDetail = new JalmeBex_T_ReceiveOrderDetailEx
{
                                    IdProductOwner = txtIdOwner = CustomerForEdit.Id,
                                    IdProduct = item.IdProduct,
                                    Code = item.Code,
                                    Name = item.Name,
                                    Tag = "",
                                    PriceIn = item.PriceIn,
                                    Quantity = item.Quantity,
                                    Amount = item.PriceIn * item.Quantity,
                                };
                                vOrder.ReceiveOrderDetailList.Add(vReOrDetail);
                            }
                            // The header reuses the edited order's Id, OrderNo, creation date and
                            // order date, so the saved list carries the identity of the order
                            // being edited. Only the receiving person and the owner are filled in
                            // fresh.
                            vOrder.ReceiveOrder = new JalmeBex_T_ReceiveOrder
                            {
                                Id = SelectedItem.Id,
                                OrderNo = SelectedItem.OrderNo,
                                IsExpanded = false,
                                IsFinished = false,
                                CreationDate = SelectedItem.CreationDate,
                                CreationDateEx = SelectedItem.CreationDateEx,
                                OrderDate = SelectedItem.OrderDate,
                                OrderDateEx = SelectedItem.OrderDateEx,
                                IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson,
                                IdProductOwner = txtIdOwner
                            };
                            var data = await DataStoreReceiveOrderList.AddItemAsync(vOrder);
                            if (data.ReturnCode == "Thành công")
                            {
                                DetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
                                CustomerForEdit = new JalmeBex_T_Customer();
                                CustomerForEdit.Name = "Tên khách hàng";
                                CustomerForEdit.Phone = "Số diện thoại";
                                EditCartQuantity = "0";
                                _toastService.ShortAlert("Đã ghi nhận");
                                // After a successful save, the edit page is popped.
                                await App.Current.MainPage.Navigation.PopAsync();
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

                    //----------------------- Button 2 ---------------------------
                    if (response.Equals("In phiếu và thanh toán"))
                    {
                        // Print-and-pay for an edited order, with the same checks and build as the
                        // edit save branch.
                        Guid? txtIdOwner = new Guid();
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
                        var vOrder = new JalmeBex_T_ReceiveOrderList();
                        try
                        {
                            vOrder.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                            foreach (var item in DetailItems)
                            {
                                var vReOrDetail = new JalmeBex_T_ReceiveOrderDetailEx
                                {
                                    IdProductOwner = txtIdOwner = CustomerForEdit.Id,
                                    IdProduct = item.IdProduct,
                                    Code = item.Code,
                                    Name = item.Name,
                                    Tag = "",
                                    PriceIn = item.PriceIn,
                                    Quantity = item.Quantity,
                                    Amount = item.PriceIn * item.Quantity,
                                };
                                vOrder.ReceiveOrderDetailList.Add(vReOrDetail);
                            }
                            vOrder.ReceiveOrder = new JalmeBex_T_ReceiveOrder
                            {
                                Id = SelectedItem.Id,
                                OrderNo = SelectedItem.OrderNo,
                                IsExpanded = false,
                                IsFinished = false,
                                CreationDate = SelectedItem.CreationDate,
                                CreationDateEx = SelectedItem.CreationDateEx,
                                OrderDate = SelectedItem.OrderDate,
                                OrderDateEx = SelectedItem.OrderDateEx,
                                IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson,
                                IdProductOwner = txtIdOwner
                            };
                            var data = await DataStoreReceiveOrderList.AddItemAsync(vOrder);
                            if (data.ReturnCode == "Thành công")
                            {
                                // Cleared so that LoadPrintDataCommand reads the rows of the order
                                // just saved.
                                IsEditLoaded = false;
                                SelectedItem = data.ReceiveOrder;
                                // PrintAndSaveOrder compares this title, not the one
                                // LoadEditDataCommand sets, to choose its edit branch.
                                PageTitle = "Chỉnh sửa đơn bán hàng";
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

                    //----------------------- Button 3 ---------------------------
                    if (response.Equals("Xóa danh sách"))
                    {
                        // Only the edit rows are emptied; CustomerForEdit stays as it is.
                        DetailItems.Clear();
                    }
                });
            }
        }
        /// <summary>
        /// Clears IsEditLoaded before opening the detail page for SelectedItem, so the load
        /// commands there read that order's rows instead of returning at once.
        /// </summary>
        public ICommand ViewDetailCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    IsEditLoaded = false;
                    await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ReceiveOrDetailView(SelectedItem));
                });
            }
        }
        /// <summary>
        /// Completes a paid order. It marks SelectedItem finished and saves it; when the store
        /// reports true, it removes the order from Items, resets the form chosen by PageTitle and
        /// sends data to the Bluetooth service. As an async void method, it returns to its caller
        /// at the first await that does not finish at once, and its exceptions are shown as toasts
        /// rather than thrown.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // IsFinished is set before the update, so it stays true on SelectedItem even when
                // the store call fails or returns false.
                SelectedItem.IsFinished = true;
                var result = await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem);
                if (result == true)
                {
                    try
                    {
                        // The removal comes before the mode check, so the order leaves Items
                        // whatever the title is.
                        Items.Remove(SelectedItem);
                        // The new-order branch resets the cart, the customer placeholder and the
                        // counter before printing, so a print failure does not bring them back.
                        // The toast then says the order was paid but the receipt was not printed.
                        if (PageTitle == "Đặt đơn hàng bán")
                        {
                            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                            IsBusy = false; 
                            Customer = new JalmeBex_T_Customer();
                            Customer.Name = "Tên khách hàng";
                            Customer.Phone = "Số diện thoại";
                            AddCartQuantity = "0";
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
                        else if(PageTitle == "Chỉnh sửa đơn bán hàng")
                        {
                            // The edit branch makes the same resets for the edit list and
                            // CustomerForEdit. A title that matches neither branch leaves both
                            // forms untouched.
                            DetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
                            IsBusy = false;
                            CustomerForEdit = new JalmeBex_T_Customer();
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
                    catch (Exception ex)
                    {
                        _toastService.ShortAlert(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                _toastService.ShortAlert(ex.Message);
            }
            // The current page is popped on every path, including after an update that returned
            // false or a caught error.
            await App.Current.MainPage.Navigation.PopAsync();
        }
        #endregion
        #region  Command to Edit Order
        /// <summary>
        /// Only clears IsEditLoaded, so the next LoadEditDataCommand or LoadPrintDataCommand reads
        /// the rows again.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    IsEditLoaded = false;
                });
            }
        }
        /// <summary>
        /// Cancels SelectedItem the same way an order is finished: IsFinished is set true and the
        /// order is updated. The order leaves Items only when the store returns true.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        SelectedItem.IsFinished = true;
                        var result = await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem);
                        if (result == true)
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
            }
        }
        #endregion
        #region Command to View Order shipment
        /// <summary>
        /// Looks up one order by OrderNo for the shipment screen. Items is cleared first, so the
        /// list is empty even when the lookup fails, and a failure is shown in a dialog with the
        /// message rather than in a toast.
        /// </summary>
        public ICommand LoadOrderCommand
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
                        // The order returned by the store replaces SelectedItem.
                        SelectedItem = await DataStoreReceiveOrder.GetItemAsync(OrderNo);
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
            }
        }
        /// <summary>
        /// Marks SelectedItem finished, updates it, pops the page and then shows the toast. The
        /// update's return value is not used; an exception from the update or the navigation is
        /// caught with no message, and the steps after it are skipped.
        /// </summary>
        public ICommand ConfirmShippingCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        SelectedItem.IsFinished = true;
                        await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem);
                        await App.Current.MainPage.Navigation.PopAsync();
                        _toastService.ShortAlert("Đã giao hàng");
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Pops the current page; a navigation error is caught and ignored.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        #endregion
    }
}
