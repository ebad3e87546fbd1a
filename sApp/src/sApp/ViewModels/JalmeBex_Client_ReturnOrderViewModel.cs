/*
 * Drives the client-side return-order screens: a list of open orders, grouped return and sale
 * reports over a date range, a cart for building a new order, an edit view of one order's lines,
 * and the final print-and-finish step. All state lives in bindable properties on one instance. The
 * assembly attribute registers this class with DependencyService, so views that resolve it there
 * share that instance. Load commands fill Items, CurItems or DetailItems from the data stores, and
 * navigation commands reset IsEditLoaded before pushing a page. The save actions pack CartProducts
 * or DetailItems into a JalmeBex_T_ReturnOrderList for AddItemAsync. PageTitle also works as a
 * mode flag: PrintAndSaveOrder and SaveNoteCommand compare it with the two title strings to decide
 * what to reset or annotate.
 */
using sApp.Azures;
using sApp.Favorite;
using sApp.DependencyServices;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using System.Windows.Input;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_Client_ReturnOrderViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Inherits IsBusy, SetProperty and RaisePropertyChanged from ViewModelBase. IsBusy is the
    /// re-entry guard that most load commands check first. Every ICommand here is an
    /// expression-bodied property, so each read builds a new Command. The commands keep no state of
    /// their own and work only through this instance's fields.
    /// </summary>
    public class JalmeBex_Client_ReturnOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved on each access: DependencyService is asked every time, and when nothing is
        /// registered a new JalmeBex_UserDataStore is created, so no instance is kept between
        /// calls. DataStoreReturnOrder and DataStoreReturnOrderList below follow the same rule.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_User> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_User>>() ?? new JalmeBex_UserDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrder> DataStoreReturnOrder => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrder>>() ?? new JalmeBex_ReturnOrderDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList> DataStoreReturnOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList>>() ?? new JalmeBex_ReturnOrderListDataStore();
        /// <summary>
        /// Unlike the three properties above, this store is created once with the view model and
        /// typed as the concrete class. The report and order-line loads call its GetItemsAsync
        /// overloads, which take either a date range or an order id, plus a mode string.
        /// </summary>
        public JalmeBex_ReturnOrderDetailExDataStore DataStoreReturnOrderDetailEx = new JalmeBex_ReturnOrderDetailExDataStore();
        /// <summary>
        /// Both services are resolved once in the constructor. The toast service shows short and
        /// long messages after saves, deletes and failures, and the Bluetooth service sends the
        /// print data in PrintAndSaveOrder.
        /// </summary>
        readonly IToastService _toastService;
        readonly IBlueToothService _blueToothService;
        /// <summary>
        /// Sets the report range to the current month and fills the bound objects with placeholders
        /// so the views have values before any load. Example on the 15th of a 30-day month:
        /// FromDate = Now.AddDays(-15 + 1), the 1st, and ToDate = Now.AddDays(30 - 15), the 30th.
        /// Both are written to the fields, not through the setters, so they keep the current time
        /// of day instead of being cut to midnight.
        /// </summary>
        public JalmeBex_Client_ReturnOrderViewModel()
        {
            _isEditLoaded = false;
            _fromDate = DateTime.Now.AddDays((-DateTime.Now.Day + 1));
            _toDate = DateTime.Now.AddDays((DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) - DateTime.Now.Day));

            // This title is also the new-order mode value that PrintAndSaveOrder and
            // SaveNoteCommand compare against, so it must match those literals exactly.
            PageTitle = "Đặt đơn hàng bán";
            Table = new JalmeBex_T_Table(); Table.Name = "Chọn bàn";
            TableForEdit = new JalmeBex_T_Table(); TableForEdit.Name = "Chọn bàn";
            // Customer is the placeholder for the new-order cart. Its Name and Phone hold prompt
            // text until a customer is chosen, and its Id is what the save actions copy into every
            // line.
            Customer = new JalmeBex_T_Customer(); Customer.Name = "Tên khách hàng"; Customer.Phone = "Số điện thoại";
            // CustomerForEdit plays the same role for the edit view and is filled from
            // SelectedItem by the edit and print loads.
            CustomerForEdit = new JalmeBex_T_Customer(); CustomerForEdit.Name = "Tên khách hàng"; CustomerForEdit.Phone = "Số điện thoại";
            // The selections and collections start as empty objects rather than null, because the
            // load and save commands call Clear, Sum, Count and property reads on them without
            // null checks.
            SelectedItem = new JalmeBex_T_ReturnOrder();
            SelectedProduct = new JalmeBex_T_Product();
            Items = new ObservableCollection<JalmeBex_T_ReturnOrder>();
            DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
            CartProducts = new ObservableCollection<JalmeBex_T_Product>();

            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
        }

        /// <summary>
        /// Backs Items. It holds the open orders from LoadDataCommand in the order the store
        /// returned them, while CurItems holds a copy sorted newest first.
        /// </summary>
        ObservableCollection<JalmeBex_T_ReturnOrder> _items;

        string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                // A notification is raised only when SetProperty reports a change, and every
                // property below follows the same pattern.
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        string _orderNo;
        public string OrderNo
        {
            get => _orderNo;
            set
            {
                if (SetProperty(ref _orderNo, value))
                    RaisePropertyChanged(nameof(OrderNo));
            }
        }

        /// <summary>
        /// Text entered for a single line's note. SaveNoteCommand copies it to the selected line or
        /// product and then clears it.
        /// </summary>
        string _orderDetailNote;
        public string OrderDetailNote
        {
            get => _orderDetailNote;
            set
            {
                if (SetProperty(ref _orderDetailNote, value))
                    RaisePropertyChanged(nameof(OrderDetailNote));
            }
        }

        /// <summary>
        /// Guards LoadEditDataCommand: true means the edit lines are already loaded, and a repeat
        /// call returns at once. PrintCommand, EditCommand, ViewDetailCommand and both print
        /// actions set it back to false before pushing a page. It is nullable, but the code here
        /// only assigns true or false.
        /// </summary>
        bool? _isEditLoaded;
        public bool? IsEditLoaded
        {
            get => _isEditLoaded;
            set
            {
                if (SetProperty(ref _isEditLoaded, value))
                    RaisePropertyChanged(nameof(IsEditLoaded));
            }
        }

        /// <summary>
        /// Set by InitOrderCommand from JalmeBexAppUserInfo.IsSpecificCustomer.
        /// </summary>
        bool? _isDisplayCustomer;
        public bool? IsDisplayCustomer
        {
            get => _isDisplayCustomer;
            set
            {
                if (SetProperty(ref _isDisplayCustomer, value))
                    RaisePropertyChanged(nameof(IsDisplayCustomer));
            }
        }

        JalmeBex_T_Table _table;
        public JalmeBex_T_Table Table
        {
            get => _table;
            set
            {
                if (SetProperty(ref _table, value))
                    RaisePropertyChanged(nameof(Table));
            }
        }

        JalmeBex_T_Table _tableForEdit;
        public JalmeBex_T_Table TableForEdit
        {
            get => _tableForEdit;
            set
            {
                if (SetProperty(ref _tableForEdit, value))
                    RaisePropertyChanged(nameof(TableForEdit));
            }
        }

        JalmeBex_T_Customer _customer;
        public JalmeBex_T_Customer Customer
        {
            get => _customer;
            set
            {
                if (SetProperty(ref _customer, value))
                    RaisePropertyChanged(nameof(Customer));
            }
        }

        JalmeBex_T_Customer _customerForEdit;
        public JalmeBex_T_Customer CustomerForEdit
        {
            get => _customerForEdit;
            set
            {
                if (SetProperty(ref _customerForEdit, value))
                    RaisePropertyChanged(nameof(CustomerForEdit));
            }
        }

        /// <summary>
        /// The new-order cart. Each JalmeBex_T_Product carries its own Quantity, PriceOut and Note,
        /// and the save action turns each one into a single detail line. AddCartQuantity shows the
        /// sum of Quantity over this collection.
        /// </summary>
        ObservableCollection<JalmeBex_T_Product> _productCart;
        public ObservableCollection<JalmeBex_T_Product> CartProducts
        {
            get => _productCart;
            set
            {
                if (SetProperty(ref _productCart, value))
                    RaisePropertyChanged(nameof(CartProducts));
            }
        }

        /// <summary>
        /// The cart product whose note is being edited. Outside edit mode, SaveNoteCommand writes
        /// OrderDetailNote into its Note.
        /// </summary>
        JalmeBex_T_Product _selectedProduct;
        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                    RaisePropertyChanged(nameof(SelectedProduct));
            }
        }
        /// <summary>
        /// The order being viewed, edited or printed. Its Id keys the line loads and the edit save.
        /// After a print action it is replaced by the order object the store returns.
        /// </summary>
        JalmeBex_T_ReturnOrder _selectedItem;
        public JalmeBex_T_ReturnOrder SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        public ObservableCollection<JalmeBex_T_ReturnOrder> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// The edit line whose Notes SaveNoteCommand sets when PageTitle is the edit title.
        /// </summary>
        JalmeBex_T_ReturnOrderDetailEx _selectedDetailItem;
        public JalmeBex_T_ReturnOrderDetailEx SelectedDetailItem
        {
            get => _selectedDetailItem;
            set
            {
                if (SetProperty(ref _selectedDetailItem, value))
                    RaisePropertyChanged(nameof(SelectedDetailItem));
            }
        }

        /// <summary>
        /// Serves three uses: the grouped report rows, the lines of one order for printing, and the
        /// editable lines of one order. Each load clears it first, so only the most recent load is
        /// visible.
        /// </summary>
        ObservableCollection<JalmeBex_T_ReturnOrderDetailEx> _detailItems;
        public ObservableCollection<JalmeBex_T_ReturnOrderDetailEx> DetailItems
        {
            get => _detailItems;
            set
            {
                if (SetProperty(ref _detailItems, value))
                    RaisePropertyChanged(nameof(DetailItems));
            }
        }

        /// <summary>
        /// A new sorted copy of Items made at the end of LoadDataCommand. Since it is a separate
        /// collection, later removals from Items do not change it.
        /// </summary>
        ObservableCollection<JalmeBex_T_ReturnOrder> _curItems;
        public ObservableCollection<JalmeBex_T_ReturnOrder> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }

        /// <summary>
        /// Formatted total of CartProducts quantities. The increase, decrease and delete commands
        /// recompute it, and a successful save sets it to "0".
        /// </summary>
        string _addCartQuantity;
        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged(nameof(AddCartQuantity));
            }
        }

        /// <summary>
        /// Formatted total of DetailItems quantities. It is set by the print and edit loads, the
        /// quantity and delete commands, and the resets after an edit save or print.
        /// </summary>
        string _editCartQuantity;
        public string EditCartQuantity
        {
            get => _editCartQuantity;
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                    RaisePropertyChanged(nameof(EditCartQuantity));
            }
        }
        /// <summary>
        /// Formatted quantity total of the report rows, produced with UString.ConvertToVNNumber
        /// with zero as the last argument.
        /// </summary>
        string _totalQuantityEx;
        public string TotalQuantityEx
        {
            get => _totalQuantityEx;
            set
            {
                if (SetProperty(ref _totalQuantityEx, value))
                    RaisePropertyChanged(nameof(TotalQuantityEx));
            }
        }
        /// <summary>
        /// Set by the reports from the row Amounts, and by the print and edit loads from PriceOut
        /// times Quantity.
        /// </summary>
        string _totalAmountEx;
        public string TotalAmountEx
        {
            get => _totalAmountEx;
            set
            {
                if (SetProperty(ref _totalAmountEx, value))
                    RaisePropertyChanged(nameof(TotalAmountEx));
            }
        }

        /// <summary>
        /// Lower bound passed to both report loads.
        /// </summary>
        DateTime _fromDate;
        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                if (SetProperty(ref _fromDate, value))
                {
                    // The value is cut to midnight of the same day.
                    _fromDate = _fromDate.Date;
                    RaisePropertyChanged(nameof(FromDate));
                }
            }
        }
        /// <summary>
        /// Upper bound passed to both report loads. The store receives it as midnight, so how the
        /// rest of that day is treated is decided inside GetItemsAsync.
        /// </summary>
        DateTime _toDate;
        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                if (SetProperty(ref _toDate, value))
                {
                    // This is the same cut as FromDate, so ToDate also becomes midnight at the
                    // start of its day.
                    _toDate = _toDate.Date;
                    RaisePropertyChanged(nameof(ToDate));
                }
            }
        }
        /// <summary>
        /// Puts the view model into new-order mode by restoring the order title, and copies whether
        /// a specific customer applies into IsDisplayCustomer. It awaits nothing, so the IsBusy
        /// guard only matters if another command is already running.
        /// </summary>
        public ICommand InitOrderCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                PageTitle = "Đặt đơn hàng bán";
                IsDisplayCustomer = JalmeBexAppUserInfo.IsSpecificCustomer;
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
        /// <summary>
        /// Rebuilds the list of open orders. It fetches every return order, keeps those that are
        /// unfinished, belong to the current store and client, and are not locally owned, and
        /// resets their display fields. On an exception, Items keeps whatever was added before the
        /// failure and CurItems is not rebuilt.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            // IsBusy is set before the await, so a second tap during the fetch returns at the
            // guard above. The finally block clears it whatever happens.
            IsBusy = true;
            try
            {
                var result = await DataStoreReturnOrder.GetItemsAsync();

                Items.Clear();
                foreach (var p in result)
                {
                    // All four tests must hold. For example, an order of the current store and
                    // client that is already finished is skipped.
                    if (p.IsFinished == false
                        && p.IdShop == JalmeBexAppUserInfo.CurStore.Id
                        && p.IdProductOwner == JalmeBexAppUserInfo.CurClient.Id
                         && p.IsLocalOwner == false)
                    {
                        // These display fields are reset on every load, so any highlight or
                        // expanded state from a previous load is dropped.
                        p.OrderStatus = "Đang xử lý";
                        p.ChosenCaption = "";
                        p.ChosenColor = "White";
                        p.IsDisplayExtra = false;
                        Items.Add(p);
                    }

                }
                // Sorted newest first by OrderDate as a separate collection; Items itself stays in
                // store order.
                CurItems = new ObservableCollection<JalmeBex_T_ReturnOrder>(Items.OrderByDescending(s => s.OrderDate));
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

        /// <summary>
        /// Builds the return report for FromDate through ToDate. Rows with IsLocalOwner true are
        /// grouped by code, name, unit and shop, and each group becomes one report line.
        /// LoadSaleReportCommand below runs the same pipeline with IsLocalOwner false.
        /// </summary>
        public ICommand LoadReturnReportCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // PriceOut is a plain average of the line prices, not weighted by quantity. Lines
                // at price 10 with quantity 1 and price 20 with quantity 3 give PriceOut 15 and
                // Quantity 4. Amount is the sum of the two stored amounts, which is 70 if each
                // amount is price times quantity.
                var result = (await DataStoreReturnOrderDetailEx.GetItemsAsync(
                    FromDate,
                    ToDate, "all"))
                    .Where(s => s.IsLocalOwner == true)
                    .GroupBy(p => new { p.Code, p.Name, p.UnitName, p.IdShop })
                    .Select(s => new
                    {
                        Code = s.Key.Code,
                        Name = s.Key.Name,
                        UnitName = s.Key.UnitName,
                        IdShop = s.Key.IdShop,
                        PriceOut = s.Average(m => m.Price),
                        Quantity = s.Sum(m => m.Quantity),
                        Amount = s.Sum(m => m.Amount)

                    })
                    .OrderBy(s => s.Code);

                DetailItems.Clear();
                foreach (var p in result)
                {
                    // The store filter runs after grouping. This works because IdShop is part of
                    // the group key, so no group mixes shops.
                    if (p.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        var item = new JalmeBex_T_ReturnOrderDetailEx();
                        item.Amount = p.Amount;
                        item.Code = p.Code;
                        item.Name = p.Name;
                        item.PriceOut = p.PriceOut;
                        item.Quantity = p.Quantity;
                        item.UnitName = p.UnitName;
                        // Each number is kept both raw, for the totals below, and as formatted
                        // text for display.
                        item.PriceOutEx = UString.ConvertToVNNumber(p.PriceOut.ToString(), 0);
                        item.QuantityEx = UString.ConvertToVNNumber(p.Quantity.ToString(), 0);
                        item.AmountEx = UString.ConvertToVNNumber(p.Amount.ToString(), 0);
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        DetailItems.Add(item);
                    }
                }
                // The totals are taken from DetailItems after the store filter, so they cover the
                // current store only.
                TotalQuantityEx = UString.ConvertToVNNumber(
                    DetailItems.Sum(x => x.Quantity).ToString(), 0);
                // The total is the sum of the row amounts.
                TotalAmountEx = UString.ConvertToVNNumber(
                    DetailItems.Sum(x => x.Amount).ToString(), 0);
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
        /// <summary>
        /// Sale report counterpart with the same pipeline, grouping and store filter, but over rows
        /// with IsLocalOwner false. It writes into the same DetailItems and total fields, replacing
        /// whichever report was shown before.
        /// </summary>
        public ICommand LoadSaleReportCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var result = (await DataStoreReturnOrderDetailEx.GetItemsAsync(
                    FromDate,
                    ToDate, "all"))
                    .Where(s => s.IsLocalOwner == false)
                    .GroupBy(p => new { p.Code, p.Name, p.UnitName, p.IdShop })
                    .Select(s => new
                    {
                        Code = s.Key.Code,
                        Name = s.Key.Name,
                        UnitName = s.Key.UnitName,
                        IdShop = s.Key.IdShop,
                        PriceOut = s.Average(m => m.Price),
                        Quantity = s.Sum(m => m.Quantity),
                        Amount = s.Sum(m => m.Amount)

                    })
                    .OrderBy(s => s.Code);

                DetailItems.Clear();
                foreach (var p in result)
                {
                    // As in the return report, filtering by shop after grouping works because
                    // IdShop is a key field.
                    if (p.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        var item = new JalmeBex_T_ReturnOrderDetailEx();
                        item.Amount = p.Amount;
                        item.Code = p.Code;
                        item.Name = p.Name;
                        item.PriceOut = p.PriceOut;
                        item.Quantity = p.Quantity;
                        item.UnitName = p.UnitName;
                        item.PriceOutEx = UString.ConvertToVNNumber(p.PriceOut.ToString(), 0);
                        item.QuantityEx = UString.ConvertToVNNumber(p.Quantity.ToString(), 0);
                        item.AmountEx = UString.ConvertToVNNumber(p.Amount.ToString(), 0);
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        DetailItems.Add(item);
                    }
                }

                TotalQuantityEx = UString.ConvertToVNNumber(
                   DetailItems.Sum(x => x.Quantity).ToString(), 0);
                // This uses the same sum-of-row-amounts total as the return report.
                TotalAmountEx = UString.ConvertToVNNumber(
                    DetailItems.Sum(x => x.Amount).ToString(), 0);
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

        /// <summary>
        /// Clears IsEditLoaded before pushing the print view, so the next LoadEditDataCommand loads
        /// fresh lines.
        /// </summary>
        public ICommand PrintCommand => new Command(async e =>
        {
            IsEditLoaded = false;
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReturnOrderPrintView());
        });

        /// <summary>
        /// Loads the lines of SelectedItem for printing, fills their formatted price, quantity and
        /// mixed-quantity text, and prepares the customer shown on the slip.
        /// </summary>
        public ICommand LoadPrintDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // The "order" mode with SelectedItem.Id fetches that one order's lines.
                // SelectedItem starts as an empty order, so before one is chosen this asks for
                // Guid.Empty.
                var result = await DataStoreReturnOrderDetailEx.GetItemsAsync(SelectedItem.Id, "order");
                DetailItems.Clear();
                foreach (var p in result)
                {
                    // The line objects from the store are annotated in place and added directly,
                    // unlike the report rows, which are built as new objects.
                    p.PriceOutEx = UString.ConvertToVNNumber(p.PriceOut.ToString(), 0);
                    p.QuantityEx = UString.ConvertToVNNumber(p.Quantity.ToString(), 0);
                    p.MixQuantityEx = UString.ConvertToVNNumber(p.MixQuantity.ToString(), 0);
                    p.ChosenColor = "White";
                    p.IsDisplayExtra = false;
                    DetailItems.Add(p);
                }
                // A saved order carries its customer, so its id, name and phone are copied into
                // the existing CustomerForEdit object. An order with an empty Id falls back to the
                // cart's Customer, and that assignment shares the object, so later changes to
                // CustomerForEdit change Customer too. IdProductOwner.Value throws when it is
                // null, and the catch below absorbs that with the lines already loaded.
                if (SelectedItem.Id != Guid.Empty)
                {
                    CustomerForEdit.Id = SelectedItem.IdProductOwner.Value;
                    CustomerForEdit.Name = SelectedItem.CustomerName;
                    CustomerForEdit.Phone = SelectedItem.CustomerPhone;
                }
                else
                {
                    CustomerForEdit = Customer;
                }
                // The total is recomputed as PriceOut times Quantity per line rather than from the
                // stored Amount. Lines of 5000 × 2 and 3000 × 1 give 13000.
                TotalAmountEx = UString.ConvertToVNNumber(DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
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

        public ICommand EditCommand => new Command(async e =>
        {
            IsEditLoaded = false;
            PageTitle = "Chỉnh sửa đơn hàng bán";
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ReturnOrderEditView());
        });

        /// <summary>
        /// Loads SelectedItem's lines into DetailItems once per visit to the edit page. The
        /// IsEditLoaded check comes before the busy check, so a repeated call keeps any changes
        /// made to the loaded lines since the first load.
        /// </summary>
        public ICommand LoadEditDataCommand => new Command(async e =>
        {
            if (IsEditLoaded == true)
            {
                return;
            }
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            PageTitle = "Chỉnh sửa đơn hàng bán";
            try
            {
                var result = await DataStoreReturnOrderDetailEx
                    .GetItemsAsync(SelectedItem.Id, "order");


                // All is used only to run the lambda on every element. The lambda always returns
                // true, so All never stops early and every line gets its formatted text.
                result
                    .All(c =>
                    {
                        c.PriceOutEx = UString.ConvertToVNNumber(c.PriceOut.ToString(), 0);
                        c.QuantityEx = UString.ConvertToVNNumber(c.Quantity.ToString(), 0);
                        return true;
                    });

                DetailItems.Clear();
                foreach (var p in result)
                {
                    p.ChosenColor = "White";
                    p.IsDisplayExtra = false;
                    DetailItems.Add(p);
                }

                // Unlike LoadPrintDataCommand, there is no empty-Id fallback here. An order
                // without IdProductOwner makes .Value throw, and the load ends in the catch.
                CustomerForEdit.Id = SelectedItem.IdProductOwner.Value;
                CustomerForEdit.Name = SelectedItem.CustomerName;
                CustomerForEdit.Phone = SelectedItem.CustomerPhone;

                TotalAmountEx = UString.ConvertToVNNumber(DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
                IsEditLoaded = true;
            }
            catch (Exception)
            {
                IsEditLoaded = false;
                IsBusy = false;
            }
            finally
            {
                // The finally block runs after the catch, so IsEditLoaded ends true even when the
                // load failed. Loading again needs one of the navigation commands to reset it to
                // false first.
                IsEditLoaded = true;
                IsBusy = false;
            }
        });

        /// <summary>
        /// Opens the customer picker with its title. The catch swallows a navigation failure and
        /// clears IsBusy.
        /// </summary>
        public ICommand AddCustomerCommand => new Command(async e =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerView("Chọn khách hàng"));
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Passes the current PageTitle to the product picker, so the picker receives the mode
        /// value, new order or edit.
        /// </summary>
        public ICommand AddProductCommand => new Command(async e =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ProductChooseView(this.PageTitle));
        });

        /// <summary>
        /// The command parameter is either a cart product or an edit line. Each try block casts
        /// with as, so for the other type p is null and reading p.Quantity throws. The empty catch
        /// then skips that block, and only the block for the actual type takes effect.
        /// </summary>
        public ICommand DecreaseCommand => new Command(e =>
        {
            try
            {
                var p = e as JalmeBex_T_Product;
                // A quantity is never lowered below 1: at 1 nothing changes, and at 3 the new text
                // is "2". The change is written through the formatted QuantityEx property, and the
                // total that follows reads each item's Quantity.
                if (p.Quantity >= 2)
                {
                    p.QuantityEx =
                        UString.ConvertToVNNumber(
                            (p.Quantity - 1).ToString(), 0);
                }
                var curQuantity = CartProducts.Sum(x => x.Quantity);
                AddCartQuantity = UString.ConvertToVNNumber(curQuantity.ToString(), 0);
            }
            catch { };
            try
            {
                var p = e as JalmeBex_T_ReturnOrderDetailEx;
                if (p.Quantity >= 2)
                {
                    p.QuantityEx =
                        UString.ConvertToVNNumber(
                            (p.Quantity - 1).ToString(), 0);
                }
                var curQuantity = DetailItems.Sum(x => x.Quantity);
                EditCartQuantity = UString.ConvertToVNNumber(curQuantity.ToString(), 0);
            }
            catch { }
        });

        /// <summary>
        /// Uses the same two-block dispatch as DecreaseCommand, with no upper limit: a line at 4
        /// gets the text "5".
        /// </summary>
        public ICommand IncreaseCommand => new Command(e =>
        {
            try
            {
                var p = e as JalmeBex_T_Product;
                p.QuantityEx =
                    UString.ConvertToVNNumber(
                        (p.Quantity + 1).ToString(), 0);
                var curQuantity = CartProducts.Sum(x => x.Quantity);
                AddCartQuantity = UString.ConvertToVNNumber(curQuantity.ToString(), 0);

            }
            catch { };
            try
            {
                var p = e as JalmeBex_T_ReturnOrderDetailEx;
                p.QuantityEx =
                    UString.ConvertToVNNumber(
                        (p.Quantity + 1).ToString(), 0);
                var curQuantity = DetailItems.Sum(x => x.Quantity);
                EditCartQuantity = UString.ConvertToVNNumber(curQuantity.ToString(), 0);
            }
            catch { }
        });

        /// <summary>
        /// Removes the parameter from whichever list holds it. Unlike the quantity commands,
        /// neither block throws for the other type: as gives null, Remove(null) finds nothing and
        /// returns false, and both AddCartQuantity and EditCartQuantity are recomputed.
        /// </summary>
        public ICommand DeleteItemCommand => new Command(async e =>
        {
            try
            {
                var item = e as JalmeBex_T_Product;
                CartProducts.Remove(item);
                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString(), 0);
            }
            catch { }
            try
            {
                var p = e as JalmeBex_T_ReturnOrderDetailEx;
                DetailItems.Remove(p);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString(), 0);
            }
            catch { }
        });

        /// <summary>
        /// Opens the table picker with its title. The Obsolete attribute makes any compiled
        /// reference to it produce a warning.
        /// </summary>
        [Obsolete]
        public ICommand ChooseTableCommand => new Command(async e =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableChooseView("Chọn bàn"));
        });

        /// <summary>
        /// Offers the cart actions in an action sheet and acts on the chosen text, and a null
        /// result ends the command. The button texts are compared literally, so renaming a button
        /// requires changing the matching Equals check.
        /// </summary>
        public ICommand ChooseActionCommand => new Command(async e =>
        {
            var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Lưu đơn hàng", "Xóa danh sách");
            if (action == null)
            {
                return;
            }
            // Saves the cart as a new order, and an empty cart only shows a toast. Each cart
            // product becomes one detail line with Amount = PriceOut × Quantity, for example 12000
            // × 3 = 36000, plus the product's Note and the current store, branch and organisation
            // ids.
            if (action.Equals("Lưu đơn hàng"))
            {
                Guid? idProductOwner = Guid.Empty;
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var returnOrderList = new JalmeBex_T_ReturnOrderList();

                try
                {
                    returnOrderList.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                    foreach (var item in CartProducts)
                    {
                        var returnOrderDetail = new JalmeBex_T_ReturnOrderDetailEx();
                        // Each line's IdProductOwner is the chosen Customer's Id, while the header
                        // below takes the current client's Id. The local idProductOwner receives
                        // the same customer id on every pass.
                        returnOrderDetail.IdProductOwner = idProductOwner = Customer.Id;
                        returnOrderDetail.IdProduct = item.Id;
                        returnOrderDetail.Tag = "";
                        returnOrderDetail.PriceOut = item.PriceOut;
                        returnOrderDetail.Quantity = item.Quantity;
                        returnOrderDetail.Amount = item.PriceOut * item.Quantity;
                        returnOrderDetail.Notes = item.Note;
                        returnOrderDetail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        returnOrderDetail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        returnOrderDetail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        returnOrderList.ReturnOrderDetailList.Add(returnOrderDetail);
                    }

                    var curDate = DateTime.Now;
                    returnOrderList.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    // An empty Id marks the header as new. OrderNo is built from the current time:
                    // the leading S is not a date format specifier and is copied as is, followed
                    // by year, month, day, hour, minute and second digits.
                    returnOrderList.ReturnOrder.Id = Guid.Empty;
                    returnOrderList.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    returnOrderList.ReturnOrder.IdOrderStatus = 1;
                    returnOrderList.ReturnOrder.IsExpanded = false;
                    returnOrderList.ReturnOrder.IsFinished = false;

                    returnOrderList.ReturnOrder.CreationDate = curDate;
                    returnOrderList.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    returnOrderList.ReturnOrder.OrderDate = curDate;
                    returnOrderList.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    // Header ownership in this branch: no return person, the current client as
                    // owner, and an empty sub-owner.
                    returnOrderList.ReturnOrder.IdReturnPerson = Guid.Empty;
                    returnOrderList.ReturnOrder.IdProductOwner = JalmeBexAppUserInfo.CurClient.Id;
                    returnOrderList.ReturnOrder.IdProductSubOwner = Guid.Empty;
                    returnOrderList.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    returnOrderList.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    returnOrderList.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var result = await DataStoreReturnOrderList.AddItemAsync(returnOrderList);
                    // Success is recognised only by this exact return code text. On any other code
                    // nothing is reset and no message appears, so the cart stays ready for another
                    // try.
                    if (result.ReturnCode == "Thành công")
                    {
                        // A new cart collection replaces the old one instead of clearing it, and
                        // Customer and Table go back to placeholders so the next order starts from
                        // scratch.
                        CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                        IsBusy = false;
                        Customer = new JalmeBex_T_Customer(); Customer.Name = "Tên khách hàng"; Customer.Phone = "Số diện thoại";
                        Table = new JalmeBex_T_Table(); Table.Name = "Chọn bàn";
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
            // This check is a separate if, not an else-if of the save branch, so after a save the
            // action text is tested again here. "Xóa danh sách" is handled by this check's else
            // branch.
            if (action.Equals("In phiếu và thanh toán"))
            {
                // Print-and-pay path for the cart. It builds the same lines as the save, but sets
                // no line Notes and no IdOrderStatus, and the header records the current user's
                // person id as return person.
                Guid? idProductOwner = Guid.Empty;
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var returnOrderList = new JalmeBex_T_ReturnOrderList();

                try
                {
                    returnOrderList.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                    foreach (var item in CartProducts)
                    {
                        var returnOrderDetail = new JalmeBex_T_ReturnOrderDetailEx();
                        returnOrderDetail.IdProductOwner = idProductOwner = Customer.Id;
                        returnOrderDetail.IdProduct = item.Id;
                        returnOrderDetail.Tag = "";
                        returnOrderDetail.PriceOut = item.PriceOut;
                        returnOrderDetail.Quantity = item.Quantity;
                        returnOrderDetail.Amount = item.PriceOut * item.Quantity;
                        returnOrderDetail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        returnOrderDetail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        returnOrderDetail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        returnOrderList.ReturnOrderDetailList.Add(returnOrderDetail);
                    }

                    var curDate = DateTime.Now;
                    returnOrderList.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    returnOrderList.ReturnOrder.Id = Guid.Empty;
                    returnOrderList.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    returnOrderList.ReturnOrder.IsExpanded = false;
                    returnOrderList.ReturnOrder.IsFinished = false;

                    returnOrderList.ReturnOrder.CreationDate = curDate;
                    returnOrderList.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    returnOrderList.ReturnOrder.OrderDate = curDate;
                    returnOrderList.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    returnOrderList.ReturnOrder.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    // Here the header's owner is the customer id captured in the loop, not the
                    // current client as in the plain save. The empty-cart guard means the loop
                    // runs at least once, so this is never left at Guid.Empty.
                    returnOrderList.ReturnOrder.IdProductOwner = idProductOwner;
                    returnOrderList.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    returnOrderList.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    returnOrderList.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var result = await DataStoreReturnOrderList.AddItemAsync(returnOrderList);
                    if (result.ReturnCode == "Thành công")
                    {
                        // On success, the stored order becomes SelectedItem and the customer code
                        // and name are copied for the slip. The title is set to new-order mode so
                        // that PrintAndSaveOrder later resets the cart rather than the edit lines.
                        IsEditLoaded = false;
                        SelectedItem = result.ReturnOrder;
                        SelectedItem.CustomerCode = Customer.Code;
                        SelectedItem.CustomerName = Customer.Name;
                        PageTitle = "Đặt đơn hàng bán";
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReturnOrderPrintView());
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
            else if (action.Equals("Xóa danh sách"))
            {
                // Empties the cart collection in place.
                this.CartProducts.Clear();
            }
        });

        /// <summary>
        /// Edit-view counterpart of ChooseActionCommand. It works on DetailItems and
        /// CustomerForEdit and sends SelectedItem.Id as the header Id, so the store receives the
        /// existing order's identity instead of an empty one.
        /// </summary>
        public ICommand ChooseEditActionCommand => new Command(async e =>
        {
            var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Lưu đơn hàng", "Xóa danh sách");
            if (action == null)
            {
                return;
            }
            if (action.Equals("Lưu đơn hàng"))
            {
                Guid? idProductOwner = Guid.Empty;
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var returnOrderList = new JalmeBex_T_ReturnOrderList();

                try
                {
                    returnOrderList.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                    foreach (var item in DetailItems)
                    {
                        var returnOrderDetail = new JalmeBex_T_ReturnOrderDetailEx();
                        returnOrderDetail.IdProductOwner = idProductOwner = CustomerForEdit.Id;
                        // Lines keep their product id, code and name from the loaded order. Amount
                        // is recomputed from the current PriceOut and Quantity, which the quantity
                        // commands may have changed.
                        returnOrderDetail.IdProduct = item.IdProduct;
                        returnOrderDetail.Code = item.Code;
                        returnOrderDetail.Name = item.Name;
                        returnOrderDetail.Tag = "";
                        returnOrderDetail.PriceOut = item.PriceOut;
                        returnOrderDetail.Quantity = item.Quantity;
                        returnOrderDetail.Amount = item.PriceOut * item.Quantity;
                        returnOrderDetail.Notes = item.Notes;
                        returnOrderDetail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        returnOrderDetail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        returnOrderDetail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        returnOrderList.ReturnOrderDetailList.Add(returnOrderDetail);
                    }

                    var curDate = DateTime.Now;
                    returnOrderList.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    returnOrderList.ReturnOrder.Id = SelectedItem.Id;
                    // OrderNo, CreationDate and OrderDate are regenerated from the current time on
                    // every edit save, so the saved header carries the time of the edit, not of
                    // the first save.
                    returnOrderList.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    returnOrderList.ReturnOrder.IsExpanded = false;
                    returnOrderList.ReturnOrder.IsFinished = false;

                    returnOrderList.ReturnOrder.CreationDate = curDate;
                    returnOrderList.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    returnOrderList.ReturnOrder.OrderDate = curDate;
                    returnOrderList.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    returnOrderList.ReturnOrder.IdReturnPerson = Guid.Empty;
                    returnOrderList.ReturnOrder.IdProductOwner = JalmeBexAppUserInfo.CurClient.Id;
                    returnOrderList.ReturnOrder.IdProductSubOwner = Guid.Empty;
                    returnOrderList.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    returnOrderList.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    returnOrderList.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var result = await DataStoreReturnOrderList.AddItemAsync(returnOrderList);
                    if (result.ReturnCode == "Thành công")
                    {
                        // On success, the edit state is cleared and the edit page is popped. When
                        // the return code differs, the page stays with its lines.
                        DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
                        CustomerForEdit = new JalmeBex_T_Customer(); CustomerForEdit.Name = "Tên khách hàng"; CustomerForEdit.Phone = "Số diện thoại";
                        EditCartQuantity = "0";

                        _toastService.ShortAlert("Đã ghi nhận");
                        await Application.Current.MainPage.Navigation.PopAsync();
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
            else if (action.Equals("In phiếu và thanh toán"))
            {
                // Print-and-pay for an edited order. It works like the edit save above, but sets
                // the current user as return person, the customer id as owner, keeps
                // SelectedItem's sub-owner, and sets no line Notes.
                Guid? idProductOwner = Guid.Empty;
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var returnOrderList = new JalmeBex_T_ReturnOrderList();

                try
                {
                    returnOrderList.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                    foreach (var item in DetailItems)
                    {
                        var returnOrderDetail = new JalmeBex_T_ReturnOrderDetailEx();
                        returnOrderDetail.IdProductOwner = idProductOwner = CustomerForEdit.Id;
                        returnOrderDetail.IdProduct = item.IdProduct;
                        returnOrderDetail.Code = item.Code;
                        returnOrderDetail.Name = item.Name;
                        returnOrderDetail.Tag = "";
                        returnOrderDetail.PriceOut = item.PriceOut;
                        returnOrderDetail.Quantity = item.Quantity;
                        returnOrderDetail.Amount = item.PriceOut * item.Quantity;
                        returnOrderDetail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        returnOrderDetail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        returnOrderDetail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        returnOrderList.ReturnOrderDetailList.Add(returnOrderDetail);
                    }

                    var curDate = DateTime.Now;
                    returnOrderList.ReturnOrder = new JalmeBex_T_ReturnOrder();
                    returnOrderList.ReturnOrder.Id = SelectedItem.Id;
                    returnOrderList.ReturnOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    returnOrderList.ReturnOrder.IsExpanded = false;
                    returnOrderList.ReturnOrder.IsFinished = false;

                    returnOrderList.ReturnOrder.CreationDate = curDate;
                    returnOrderList.ReturnOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    returnOrderList.ReturnOrder.OrderDate = curDate;
                    returnOrderList.ReturnOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");

                    returnOrderList.ReturnOrder.IdReturnPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    returnOrderList.ReturnOrder.IdProductOwner = idProductOwner;
                    returnOrderList.ReturnOrder.IdProductSubOwner = SelectedItem.IdProductSubOwner;
                    returnOrderList.ReturnOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    returnOrderList.ReturnOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    returnOrderList.ReturnOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var result = await DataStoreReturnOrderList.AddItemAsync(returnOrderList);
                    if (result.ReturnCode == "Thành công")
                    {
                        // The title is set to edit mode so that PrintAndSaveOrder resets
                        // DetailItems and CustomerForEdit after printing.
                        IsEditLoaded = false;
                        SelectedItem = result.ReturnOrder;
                        PageTitle = "Chỉnh sửa đơn hàng bán";
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReturnOrderPrintView());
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
            else if (action.Equals("Xóa danh sách"))
            {
                this.DetailItems.Clear();
            }
        });

        /// <summary>
        /// Resets IsEditLoaded before opening the detail page, like the other navigation commands.
        /// </summary>
        public ICommand ViewDetailCommand => new Command(async e =>
        {
            IsEditLoaded = false;
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_ReturnOrderDetailView());
        });
        /// <summary>
        /// Marks SelectedItem finished in the store. If the update succeeds, it removes the order
        /// from Items, resets the state of the current mode and sends data to the Bluetooth
        /// printer. A print failure shows its own message but leaves the order finished. The page
        /// is popped at the end in every case, including a failed or false update. As an async void
        /// method, its callers cannot await it.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // IsFinished is set on the local object before the update call and is not set back
                // if the update returns false or throws.
                SelectedItem.IsFinished = true;
                if (await DataStoreReturnOrder.UpdateItemAsync(SelectedItem))
                {
                    try
                    {
                        Items.Remove(SelectedItem);

                        // PageTitle selects which state to reset. The new-order title clears the
                        // cart and Customer, and the edit title clears DetailItems and
                        // CustomerForEdit. Any other title resets nothing and prints nothing.
                        if (PageTitle == "Đặt đơn hàng bán")
                        {
                            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                            IsBusy = false;
                            Customer = new JalmeBex_T_Customer(); Customer.Name = "Tên khách hàng"; Customer.Phone = "Số diện thoại";
                            AddCartQuantity = "0";

                            try
                            {
                                await _blueToothService.PrintData("P80C", data);//P80C

                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch (Exception)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }
                        else if (PageTitle == "Chỉnh sửa đơn hàng bán")
                        {
                            DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
                            IsBusy = false;
                            CustomerForEdit = new JalmeBex_T_Customer(); CustomerForEdit.Name = "Tên khách hàng"; CustomerForEdit.Phone = "Số diện thoại";
                            EditCartQuantity = "0";

                            try
                            {
                                await _blueToothService.PrintData("P80C", data);//P80C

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
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Deletes SelectedItem by Id and removes it from Items only when the store reports
        /// success. IsFinished is set on the local object first and stays set whatever the outcome.
        /// </summary>
        public ICommand DeleteCommand => new Command(async e =>
        {
            try
            {
                SelectedItem.IsFinished = true;
                if (await DataStoreReturnOrder.DeleteItemAsync(SelectedItem.Id))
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
        /// PageTitle selects the target: the edit title writes to SelectedDetailItem.Notes, and any
        /// other title writes to SelectedProduct.Note. The save actions later copy these into the
        /// lines' Notes. OrderDetailNote is cleared for the next entry, all popups are closed with
        /// animation, and failures are ignored.
        /// </summary>
        [Obsolete]
        public ICommand SaveNoteCommand => new Command(async e =>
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

                await PopupNavigation.PopAllAsync(true);
            }
            catch (Exception)
            {

            }
        });
        /// <summary>
        /// Pops the current page, and any navigation exception is swallowed.
        /// </summary>
        public ICommand CloseCommand => new Command(async e =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Closes every open popup with animation and ignores errors.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async e =>
        {
            try
            {
                await PopupNavigation.PopAllAsync(true);
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Awaitable delete for a given order. It deletes by Id, removes the order from Items only
        /// when the store returns true, and passes that result to the caller. Unlike DeleteCommand,
        /// it leaves IsFinished alone and lets exceptions reach the caller.
        /// </summary>
        public async Task<bool> DeleteOrder(JalmeBex_T_ReturnOrder item)
        {
            if (await DataStoreReturnOrder.DeleteItemAsync(item.Id))
            {
                Items.Remove(item);
                return true;
            }
            return false;
        }
    }
}
