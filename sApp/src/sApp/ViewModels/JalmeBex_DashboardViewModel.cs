/*
 * Feeds a store dashboard: bindable properties hold the page title, chart height, message counts,
 * today's and this month's finished-order figures, a top-ten sales list and chart series built
 * from tag and error-fix records. The two load commands share the base IsBusy flag, so one returns
 * at once while the other runs. Each pulls full record sets from data stores resolved through
 * DependencyService, filters them in memory by the current store or user, and groups them with
 * LINQ into fresh collections. ExplodeIndex highlights one ErrorOnKinds slice using the cached pie
 * palette, and the remaining commands push a message view or pop the page.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Resources;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_DashboardViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Every ICommand below is an expression-bodied property, so each read builds a new Command
    /// object; state lives in the fields and collections, not in the commands.
    /// </summary>
    public class JalmeBex_DashboardViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor, unlike the data store properties, which look up their
        /// service again on every read.
        /// </summary>
        private readonly IToastService _toastService;

        #region attribute & property

        /// <summary>
        /// Pie palette cache; stays null until GetPieColors first runs, then holds the same list
        /// for the life of the view model.
        /// </summary>
        private List<Color> colors;
        private int explodeIndex;
        /// <summary>
        /// -1 means no slice has been marked yet, so the first ExplodeIndex assignment has nothing
        /// to reset.
        /// </summary>
        private int previousExplodeIndex = -1;

        /// <summary>
        /// Example: setting 2 then 5 clears IsExploded and the legend color on slice 2 before
        /// marking slice 5; setting -1 afterwards clears slice 5, marks nothing, and stores -1 so
        /// the next assignment resets nothing.
        /// </summary>
        public int ExplodeIndex
        {
            get
            {
                return explodeIndex;
            }
            set
            {
                explodeIndex = value;
                // The previous slice is reset before the new one is marked, so at most one slice
                // of ErrorOnKinds is shown exploded at a time. explodeIndex must lie within
                // ErrorOnKinds, or the indexer throws. previousExplodeIndex may point past a
                // shorter list after ErrorOnKinds is replaced, so it is checked against Count.
                if ((previousExplodeIndex != -1) && ErrorOnKinds != null && ErrorOnKinds.Count > 0 && previousExplodeIndex < ErrorOnKinds.Count)
                {
                    ErrorOnKinds[previousExplodeIndex].IsExploded = false;
                    ErrorOnKinds[previousExplodeIndex].LegendBackgroundColor = Color.Transparent;
                }

                if (explodeIndex != -1 && ErrorOnKinds != null && ErrorOnKinds.Count > 0)
                {
                    ErrorOnKinds[explodeIndex].IsExploded = true;
                    // The legend highlight uses the slice's own pie color at 40% alpha. The index
                    // wraps around the 27 colors GetPieColors returns when there are more slices.
                    ErrorOnKinds[explodeIndex].LegendBackgroundColor = GetPieColors()[explodeIndex % GetPieColors().Count].MultiplyAlpha(0.4);
                }

                previousExplodeIndex = explodeIndex;
            }
        }

        /// <summary>
        /// Each bindable property here follows one pattern: the explicit RaisePropertyChanged runs
        /// only when SetProperty returns true, so assigning an equal value adds no notification
        /// from this setter.
        /// </summary>
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
        /// <summary>
        /// Nullable so a binding sees null until a load command has measured the display; both load
        /// commands set it to 62.5% of the screen height in device-independent units.
        /// </summary>
        public double? ChartHeighOnDevice
        {
            get => _chartheightondevice;
            set
            {
                if (SetProperty(ref _chartheightondevice, value))
                {
                    RaisePropertyChanged(nameof(ChartHeighOnDevice));
                }
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value))
                {
                    RaisePropertyChanged(nameof(Password));
                }
            }
        }
        public string LoginStatus
        {
            get => _loginStatus;
            set
            {
                if (SetProperty(ref _loginStatus, value))
                {
                    RaisePropertyChanged(nameof(LoginStatus));
                }
            }
        }
        /// <summary>
        /// Holds a number as text; the MessageItems setter and both load commands write it.
        /// </summary>
        public string MessageCount
        {
            get => _messagecount;
            set
            {
                if (SetProperty(ref _messagecount, value))
                {
                    RaisePropertyChanged(nameof(MessageCount));
                }
            }
        }

        /// <summary>
        /// Count of today's finished orders for the current store, as text; OrderCountInMonth below
        /// does the same for the current month. Both are written only by LoadDasboardDataCommand.
        /// </summary>
        public string OrderCountInDay
        {
            get => _ordercountinday;
            set
            {
                if (SetProperty(ref _ordercountinday, value))
                {
                    RaisePropertyChanged(nameof(OrderCountInDay));
                }
            }
        }
        public string OrderCountInMonth
        {
            get => _ordercountinmonth;
            set
            {
                if (SetProperty(ref _ordercountinmonth, value))
                {
                    RaisePropertyChanged(nameof(OrderCountInMonth));
                }
            }
        }

        /// <summary>
        /// Written after passing through ConvertToVNNumber, so the text holds the display form
        /// rather than the raw sum.
        /// </summary>
        public string TotalAmountInDay
        {
            get => _totalamountinday;
            set
            {
                if (SetProperty(ref _totalamountinday, value))
                {
                    RaisePropertyChanged(nameof(TotalAmountInDay));
                }
            }
        }

        public string TotalAmountInMonth
        {
            get => _totalamountinmonth;
            set
            {
                if (SetProperty(ref _totalamountinmonth, value))
                {
                    RaisePropertyChanged(nameof(TotalAmountInMonth));
                }
            }
        }
        /// <summary>
        /// Written as dd-MM-yyyy, and CurMonth as MM-yyyy; the return-order filters compare
        /// formatted order dates against these exact strings, so changing either format here must
        /// be matched there.
        /// </summary>
        public string CurDate
        {
            get => _curdate;
            set
            {
                if (SetProperty(ref _curdate, value))
                {
                    RaisePropertyChanged(nameof(CurDate));
                }
            }
        }
        public string CurMonth
        {
            get => _curmonth;
            set
            {
                if (SetProperty(ref _curmonth, value))
                {
                    RaisePropertyChanged(nameof(CurMonth));
                }
            }
        }

        public JalmeBex_T_ReceiveReturnQuantity SelectedItem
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

        public ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_InStock> ErrorOnCustomers
        {
            get => _errorOnCustomers;
            set
            {
                if (SetProperty(ref _errorOnCustomers, value))
                {
                    RaisePropertyChanged(nameof(ErrorOnCustomers));
                }
            }
        }
        /// <summary>
        /// Slices targeted by ExplodeIndex; replacing this collection leaves previousExplodeIndex
        /// unchanged, which is why the setter bounds-checks it.
        /// </summary>
        public ObservableCollection<JalmeBex_T_InStock> ErrorOnKinds
        {
            get => _errorOnKinds;
            set
            {
                if (SetProperty(ref _errorOnKinds, value))
                {
                    RaisePropertyChanged(nameof(ErrorOnKinds));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_InStock> SaleOnCustomers
        {
            get => _saleoncustomers;
            set
            {
                if (SetProperty(ref _saleoncustomers, value))
                {
                    RaisePropertyChanged(nameof(SaleOnCustomers));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_InStock> SaleOnKinds
        {
            get => _saleonkinds;
            set
            {
                if (SetProperty(ref _saleonkinds, value))
                {
                    RaisePropertyChanged(nameof(SaleOnKinds));
                }
            }
        }
        /// <summary>
        /// InStockItems, ErrorOnCustomers and SaleOnCustomers each end with a "Khác" row after at
        /// most four named rows; StockItems, ErrorOnKinds and SaleOnKinds list every group.
        /// </summary>
        public ObservableCollection<JalmeBex_T_InStock> InStockItems
        {
            get => _inStockItems;
            set
            {
                if (SetProperty(ref _inStockItems, value))
                {
                    RaisePropertyChanged(nameof(InStockItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_InStock> StockItems
        {
            get => _stockItems;
            set
            {
                if (SetProperty(ref _stockItems, value))
                {
                    RaisePropertyChanged(nameof(StockItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Message> MessageItems
        {
            get => _messageitems;
            set
            {
                if (SetProperty(ref _messageitems, value))
                {
                    RaisePropertyChanged(nameof(MessageItems));
                    // Count is read from the collection just stored, so the value assigned must
                    // not be null. This is the total number of messages; both load commands then
                    // overwrite MessageCount with the unread count, so that later value is the one
                    // shown.
                    MessageCount = _messageitems.Count.ToString();
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ReturnOrder> ReturnOrderItems
        {
            get => _returnorderitems;
            set
            {
                if (SetProperty(ref _returnorderitems, value))
                {
                    RaisePropertyChanged(nameof(ReturnOrderItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_TopSale> TopSaleItems
        {
            get => _topsaleitems;
            set
            {
                if (SetProperty(ref _topsaleitems, value))
                {
                    RaisePropertyChanged(nameof(TopSaleItems));
                }
            }
        }
        #endregion

        /// <summary>
        /// Starts every collection empty rather than null so bindings and the ExplodeIndex checks
        /// have something to read before a load; assigning MessageItems here also sets MessageCount
        /// to "0".
        /// </summary>
        public JalmeBex_DashboardViewModel()
        {
            SelectedItem = new JalmeBex_T_ReceiveReturnQuantity();
            Items = new ObservableCollection<JalmeBex_T_ReceiveReturnQuantity>();
            MessageItems = new ObservableCollection<JalmeBex_T_Message>();
            ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
            ErrorOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
            SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
            SaleOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
            InStockItems = new ObservableCollection<JalmeBex_T_InStock>();
            StockItems = new ObservableCollection<JalmeBex_T_InStock>();
            TopSaleItems = new ObservableCollection<JalmeBex_T_TopSale>();
            ReturnOrderItems = new ObservableCollection<JalmeBex_T_ReturnOrder>();
            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// Each read calls DependencyService.Get again; when no implementation is registered the
        /// fallback builds a new concrete store, so two reads can return different instances. Each
        /// load command reads the properties it needs once.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity>>() ?? new JalmeBex_InStockDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Message> DataStoreMessage => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Message>>() ?? new JalmeBex_MessageDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_TopSale> DataStoreTopSale => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_TopSale>>() ?? new JalmeBex_TopSaleDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrder> DataStoreReturnOrder => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrder>>() ?? new JalmeBex_ReturnOrderDataStore();

        /// <summary>
        /// Builds the palette on the first call and returns the cached list afterwards;
        /// ExplodeIndex calls it twice per assignment, and both calls return the same list.
        /// </summary>
        private List<Color> GetPieColors()
        {
            if (colors == null)
            {
                colors = new List<Color>
                {
                    Color.FromRgba(29, 200, 175, 255),
                    Color.FromRgba(30, 124, 176, 255),
                    Color.FromRgba(31, 101, 178, 255),
                    Color.FromRgba(32, 184, 186, 255),
                    Color.FromRgba(33, 173, 234, 255),
                    Color.FromRgba(34, 138, 237, 255),
                    Color.FromRgba(35, 132, 238, 255),
                    Color.FromRgba(36, 180, 235, 255),
                    Color.FromRgba(37, 134, 124, 255),
                    Color.FromRgba(10, 168, 128, 255),
                    Color.FromRgba(11, 186, 139, 255),
                    Color.FromRgba(12, 213, 141, 255),
                    Color.FromRgba(13, 113, 147, 255),
                    Color.FromRgba(14, 114, 149, 255),
                    Color.FromRgba(15, 115, 153, 255),
                    Color.FromRgba(16, 116, 158, 255),
                    Color.FromRgba(17, 117, 159, 255),
                    Color.FromRgba(18, 118, 163, 255),
                    Color.FromRgba(19, 119, 168, 255),
                    Color.FromRgba(20, 122, 169, 255),
                    Color.FromRgba(21, 124, 235, 255),
                    Color.FromRgba(22, 128, 168, 255),
                    Color.FromRgba(23, 178, 168, 255),
                    Color.FromRgba(24, 187, 168, 255),
                    Color.FromRgba(25, 129, 168, 255),
                    Color.FromRgba(26, 187, 168, 255),
                    Color.FromRgba(27, 129, 186, 255),
                };
            }
            return colors;
        }

        #region Commands

        /// <summary>
        /// Loads the header figures: title, chart height, the current user's messages, the store's
        /// top ten products by summed Amount, and today's and this month's finished return orders.
        /// </summary>
        public ICommand LoadDasboardDataCommand => new Command(async e =>
        {
            // IsBusy comes from the base class and is shared with LoadChartStockDataCommand; a run
            // started while either is in progress returns without doing anything, and the finally
            // block clears the flag even on failure.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {

                // CurStore and CurUser come from JalmeBexAppUserInfo and must be set before this
                // runs; a null there throws inside the try and the command stops silently.
                PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double height = mainDisplayInfo.Height;
                double density = mainDisplayInfo.Density;
                double heightPercentage = 0.625;
                // MainDisplayInfo.Height is in pixels, so dividing by Density gives
                // device-independent units. Example: 2400 px at density 3.0 is 800 units, times
                // 0.625 gives 500.
                ChartHeighOnDevice = height / density * heightPercentage;

                // This command empties the six chart collections but does not refill them; only
                // LoadChartStockDataCommand adds rows to them.
                ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                ErrorOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
                SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                SaleOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
                StockItems = new ObservableCollection<JalmeBex_T_InStock>();
                InStockItems = new ObservableCollection<JalmeBex_T_InStock>();

                IEnumerable<JalmeBex_T_Message> itemsMessage = await DataStoreMessage.GetItemsAsync();
                MessageItems = new ObservableCollection<JalmeBex_T_Message>(
                               itemsMessage.Where(s => s.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson));
                // Runs after MessageItems is assigned, so the unread count replaces the total the
                // MessageItems setter just wrote. Example: 7 messages for this user, 3 of them
                // unread, shows "3".
                MessageCount = itemsMessage.Where(s => s.IsRead == false && s.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson).Count().ToString();

                IEnumerable<JalmeBex_T_TopSale> itemsTopSale = await DataStoreTopSale.GetItemsAsync();

                // Rows are grouped per product first, and the ten products with the highest
                // summed Amount are kept. Amount.Value throws if the
                // sum is null, but Sum over nullable values skips nulls and returns 0 for all-null
                // groups.
                var grouped = itemsTopSale
                    .Where(s => s.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    .OrderByDescending(s => s.Amount)
                    .GroupBy(p => new { p.Code, p.Name })
                    .Select(s => new
                    {
                        s.Key.Code,
                        s.Key.Name,
                        Amount = s.Sum(m => m.Amount).Value
                    })
                    .OrderByDescending(s => s.Amount)
                    .Take(10);

                // Only Name and Amount are copied; Code served only to keep products with the same
                // Name but different Code as separate rows. Fewer than ten grouped products gives
                // a shorter list.
                TopSaleItems = new ObservableCollection<JalmeBex_T_TopSale>();
                foreach (var s in grouped)
                {
                    JalmeBex_T_TopSale stockItem = new JalmeBex_T_TopSale();
                    stockItem.Name = s.Name;
                    stockItem.Amount = s.Amount;
                    TopSaleItems.Add(stockItem);
                }

                // DateTime.Now is local device time, so "today" and "this month" follow the device
                // clock.
                CurDate = DateTime.Now.ToString("dd-MM-yyyy");
                CurMonth = DateTime.Now.ToString("MM-yyyy");
                IEnumerable<JalmeBex_T_ReturnOrder> itemsReturnOrder = await DataStoreReturnOrder.GetItemsAsync();

                // The Where runs while the collection is built, after CurDate is set above. A null
                // OrderDate gives null from ?., which never equals the date string, so undated
                // orders are left out; only orders with IsFinished true count.
                ObservableCollection<JalmeBex_T_ReturnOrder> curCrowdGroup =
                    new ObservableCollection<JalmeBex_T_ReturnOrder>(itemsReturnOrder.Where(
                        s => s.IdShop == JalmeBexAppUserInfo.CurStore.Id &&
                        s.IsFinished == true &&
                        s.OrderDate?.ToString("dd-MM-yyyy") == CurDate));
                // The MM-yyyy key includes the year, so the same month of another year does not
                // match.
                ObservableCollection<JalmeBex_T_ReturnOrder> curMonthCrowdGroup =
                    new ObservableCollection<JalmeBex_T_ReturnOrder>(itemsReturnOrder.Where(
                        s => s.IdShop == JalmeBexAppUserInfo.CurStore.Id &&
                        s.IsFinished == true &&
                        s.OrderDate?.ToString("MM-yyyy") == CurMonth));

                OrderCountInDay = curCrowdGroup.Count.ToString();
                OrderCountInMonth = curMonthCrowdGroup.Count.ToString();

                // Sums TotalAmount over the same filtered orders that produced the counts; with no
                // matching orders the sum is 0, and the result is turned into a string and passed
                // through ConvertToVNNumber.
                TotalAmountInDay = curCrowdGroup.Sum(s => s.TotalAmount).ToString().ConvertToVNNumber();
                TotalAmountInMonth = curMonthCrowdGroup.Sum(s => s.TotalAmount).ToString().ConvertToVNNumber();

            }
            catch (Exception)
            {
                // Any exception ends the load with no message; properties already assigned keep
                // their new values and later ones keep their old values.
                return;
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// Builds the chart series: error-fix records grouped by product kind and by customer, sold
        /// tags by product kind and by customer, and in-stock tags by product kind. It also repeats
        /// the message, title and chart-height steps of LoadDasboardDataCommand, so either command
        /// alone fills those.
        /// </summary>
        public ICommand LoadChartStockDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                IEnumerable<JalmeBex_T_Message> itemsMessage = await DataStoreMessage.GetItemsAsync();
                MessageItems = new ObservableCollection<JalmeBex_T_Message>(
                               itemsMessage.Where(s => s.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson));
                int intUnRead = itemsMessage.Where(s => s.IsRead == false && s.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson).Count();
                MessageCount = intUnRead.ToString();

                PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double height = mainDisplayInfo.Height;
                double density = mainDisplayInfo.Density;
                double heightPercentage = 0.625;
                ChartHeighOnDevice = height / density * heightPercentage;

                // The resets matter here: ErrorOnKinds, SaleOnKinds and StockItems are filled with
                // Add, so without new collections each run would append to the previous run's
                // rows.
                ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                ErrorOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
                SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                SaleOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
                StockItems = new ObservableCollection<JalmeBex_T_InStock>();
                InStockItems = new ObservableCollection<JalmeBex_T_InStock>();

                IEnumerable<JalmeBex_T_Tag> items = await DataStoreTag.GetItemsAsync();
                // OrderByDescending is deferred; the sort runs again each time a grouping below
                // enumerates items.
                items = items.OrderByDescending(s => s.Quantity);

                IEnumerable<JalmeBex_T_ErrorFix> errorFix = await DataStoreErrorFix.GetItemsAsync();
                errorFix = errorFix.OrderByDescending(s => s.Quantity);
                // One ErrorOnKinds slice per product kind with its summed error Quantity, largest
                // first, so slice 0 is the biggest; every group is kept, with no "Khác" folding.
                var errorOnKinds = errorFix
                    .GroupBy(p => new { p.ProductKindCode, p.ProductKindName })
                    .Select(s => new
                    {
                        Code = s.Key.ProductKindCode,
                        Name = s.Key.ProductKindName,
                        Quantity = s.Sum(m => m.Quantity).Value,
                    })
                    .OrderByDescending(s => s.Quantity);
                foreach (var s in errorOnKinds)
                {
                    // Built through the two-argument constructor with the kind name and quantity.
                    JalmeBex_T_InStock stockItem = new JalmeBex_T_InStock(s.Name, s.Quantity);
                    ErrorOnKinds.Add(stockItem);
                }

                // errorCustomersIn, errorCustomersOut and errorCustomers each put the same
                // per-customer Quantity total into a different column and zeros in the other two,
                // so after the merge below each customer ends with that total in QuantityIn,
                // QuantityOut and Quantity alike.
                var errorCustomersIn = errorFix
                    .GroupBy(p => new { p.CustomerCode, p.CustomerName })
                    .Select(s => new
                    {
                        Code = s.Key.CustomerCode,
                        Name = s.Key.CustomerName,
                        QuantityIn = (double)s.Sum(m => m.Quantity).Value,
                        QuantityOut = 0.0,
                        Quantity = 0.0
                    });
                var errorCustomersOut = errorFix
                    .GroupBy(p => new { p.CustomerCode, p.CustomerName })
                    .Select(s => new
                    {
                        Code = s.Key.CustomerCode,
                        Name = s.Key.CustomerName,
                        QuantityIn = 0.0,
                        QuantityOut = (double)s.Sum(m => m.Quantity).Value,
                        Quantity = 0.0
                    });
                var errorCustomers = errorFix
                    .GroupBy(p => new { p.CustomerCode, p.CustomerName })
                    .Select(s => new
                    {
                        Code = s.Key.CustomerCode,
                        Name = s.Key.CustomerName,
                        QuantityIn = 0.0,
                        QuantityOut = 0.0,
                        Quantity = (double)s.Sum(m => m.Quantity).Value
                    });
                // Union drops rows equal in every field; since the three sets carry their value in
                // different columns, two rows can only match when the total is 0, and dropping one
                // leaves the sums unchanged. Grouping by Code and Name then adds each customer's
                // rows back into one, largest Quantity first.
                var errorCustomersKh = errorCustomersIn.Union(errorCustomersOut).Union(errorCustomers)
                    .GroupBy(p => new { p.Code, p.Name })
                    .Select(s => new
                    {
                        Code = s.Key.Code,
                        Name = s.Key.Name,
                        QuantityIn = s.Sum(m => m.QuantityIn),
                        QuantityOut = s.Sum(m => m.QuantityOut),
                        Quantity = s.Sum(m => m.Quantity)
                    })
                    .OrderByDescending(s => s.Quantity);
                // Example of the fold below: with six customers, ++iCount gives 1 to 4 for the
                // first four, which get their own rows; the fifth and sixth give 5 and 6, fail the
                // test, and their quantities are added into tagOther.
                long iCount = 0;
                JalmeBex_T_InStock tagOther = new JalmeBex_T_InStock();
                tagOther.Code = "Khác";
                tagOther.Name = "Khác";
                tagOther.QuantityIn = 0;
                tagOther.QuantityOut = 0;
                tagOther.Quantity = 0;
                ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                foreach (var s in errorCustomersKh)
                {
                    if (++iCount < 5)
                    {
                        JalmeBex_T_InStock tag = new JalmeBex_T_InStock();
                        tag.Code = s.Code;
                        tag.Name = s.Name;
                        tag.QuantityIn = s.QuantityIn;
                        tag.QuantityOut = s.QuantityOut;
                        tag.Quantity = s.Quantity;
                        ErrorOnCustomers.Add(tag);
                    }
                    else
                    {
                        tagOther.QuantityIn += s.QuantityIn;
                        tagOther.QuantityOut += s.QuantityOut;
                        tagOther.Quantity += s.Quantity;
                    }
                }
                // tagOther is appended even when there are four or fewer customers, then carrying
                // zeros, so the list always ends with a "Khác" row, also after an empty fetch.
                ErrorOnCustomers.Add(tagOther);

                // Only tags whose CurrentStatus equals the Sold value of
                // JalmeBexAppSettings.TagType count as sales; the cast to long lets the enum value
                // compare with the stored status.
                var saleOnKinds = items
                    .Where(s => s.CurrentStatus == (long)JalmeBexAppSettings.TagType.Sold)
                    .GroupBy(p => new { p.ProductKindCode, p.ProductKindName })
                    .Select(s => new
                    {
                        Code = s.Key.ProductKindCode,
                        Name = s.Key.ProductKindName,
                        Quantity = s.Sum(m => m.Quantity),
                    })
                    .OrderByDescending(s => s.Quantity);
                foreach (var s in saleOnKinds)
                {
                    // s.Quantity.Value is read here rather than in the Select; this series keeps
                    // every kind, largest first.
                    JalmeBex_T_InStock stockItem = new JalmeBex_T_InStock(s.Name, s.Quantity.Value);
                    SaleOnKinds.Add(stockItem);
                }

                var saleCustomers = items
                    .Where(s => s.CurrentStatus == (long)JalmeBexAppSettings.TagType.Sold)
                    .GroupBy(p => new { p.CustomerCode, p.CustomerName })
                    .Select(s => new
                    {
                        Code = s.Key.CustomerCode,
                        Name = s.Key.CustomerName,
                        Quantity = (double)s.Sum(m => m.Quantity).Value
                    })
                    .OrderByDescending(s => s.Quantity);
                // The same four-plus-"Khác" fold as for ErrorOnCustomers, reusing iCount and
                // tagOther after resetting them; only Code, Name and Quantity are copied into each
                // row.
                iCount = 0;
                tagOther = new JalmeBex_T_InStock();
                tagOther.Code = "Khác";
                tagOther.Name = "Khác";
                tagOther.QuantityIn = 0;
                tagOther.QuantityOut = 0;
                tagOther.Quantity = 0;
                SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                foreach (var s in saleCustomers)
                {
                    if (++iCount < 5)
                    {
                        JalmeBex_T_InStock tag = new JalmeBex_T_InStock();
                        tag.Code = s.Code;
                        tag.Name = s.Name;
                        tag.Quantity = s.Quantity;
                        SaleOnCustomers.Add(tag);
                    }
                    else
                    {
                        tagOther.Quantity += s.Quantity;
                    }
                }
                SaleOnCustomers.Add(tagOther);

                // In-stock tags per product kind for StockItems, every kind kept, largest first.
                var tagsKinds = items
                    .Where(s => s.CurrentStatus == (long)JalmeBexAppSettings.TagType.InStocking)
                    .GroupBy(p => new { p.ProductKindCode, p.ProductKindName })
                    .Select(s => new
                    {
                        Code = s.Key.ProductKindCode,
                        Name = s.Key.ProductKindName,
                        Quantity = s.Sum(m => m.Quantity),
                    })
                    .OrderByDescending(s => s.Quantity);

                foreach (var s in tagsKinds)
                {
                    JalmeBex_T_InStock tag = new JalmeBex_T_InStock(s.Name, s.Quantity.Value);
                    StockItems.Add(tag);
                }

                // tagsKh1, tagsKh2in and tagsKh2out use the column split above per product kind:
                // QuantityIn gets in-stock plus sold, Quantity gets in-stock only, QuantityOut
                // gets sold only. Example: a kind with 3 in stock and 2 sold ends as QuantityIn 5,
                // Quantity 3, QuantityOut 2.
                var tagsKh1 = items
                    .Where(s => s.CurrentStatus == (long)JalmeBexAppSettings.TagType.InStocking || s.CurrentStatus == (long)JalmeBexAppSettings.TagType.Sold)
                    .GroupBy(p => new { p.ProductKindCode, p.ProductKindName })
                    .Select(s => new
                    {
                        Code = s.Key.ProductKindCode,
                        Name = s.Key.ProductKindName,
                        QuantityIn = (double)s.Sum(m => m.Quantity).Value,
                        QuantityOut = 0.0,
                        Quantity = 0.0
                    });

                var tagsKh2in = items
                    .Where(s => s.CurrentStatus == (long)JalmeBexAppSettings.TagType.InStocking)
                    .GroupBy(p => new { p.ProductKindCode, p.ProductKindName })
                    .Select(s => new
                    {
                        Code = s.Key.ProductKindCode,
                        Name = s.Key.ProductKindName,
                        QuantityIn = 0.0,
                        QuantityOut = 0.0,
                        Quantity = (double)s.Sum(m => m.Quantity).Value
                    });

                var tagsKh2out = items
                    .Where(s => s.CurrentStatus == (long)JalmeBexAppSettings.TagType.Sold)
                    .GroupBy(p => new { p.ProductKindCode, p.ProductKindName })
                    .Select(s => new
                    {
                        Code = s.Key.ProductKindCode,
                        Name = s.Key.ProductKindName,
                        QuantityIn = 0.0,
                        QuantityOut = (double)s.Sum(m => m.Quantity).Value,
                        Quantity = 0.0
                    });

                // Sorted by QuantityIn, the combined in-stock and sold total, unlike
                // ErrorOnCustomers, which sorts by Quantity. A kind with no sold tags has no
                // tagsKh2out row and simply ends with QuantityOut 0.
                var tagsKhachHang = tagsKh1.Union(tagsKh2in).Union(tagsKh2out)
                    .GroupBy(p => new { p.Code, p.Name })
                    .Select(s => new
                    {
                        Code = s.Key.Code,
                        Name = s.Key.Name,
                        QuantityIn = (double)s.Sum(m => m.QuantityIn),
                        QuantityOut = (double)s.Sum(m => m.QuantityOut),
                        Quantity = (double)s.Sum(m => m.Quantity)
                    })
                    .OrderByDescending(s => s.QuantityIn);

                // Fold into four named rows plus a trailing "Khác" row, as for ErrorOnCustomers,
                // here carrying all three columns.
                long iCount1 = 0;
                JalmeBex_T_InStock tag1Other = new JalmeBex_T_InStock();
                tag1Other.Code = "Khác";
                tag1Other.Name = "Khác";
                tag1Other.QuantityIn = 0;
                tag1Other.QuantityOut = 0;
                tag1Other.Quantity = 0;
                InStockItems = new ObservableCollection<JalmeBex_T_InStock>();
                foreach (var s in tagsKhachHang)
                {
                    if (++iCount1 < 5)
                    {
                        JalmeBex_T_InStock tag = new JalmeBex_T_InStock();
                        tag.Code = s.Code;
                        tag.Name = s.Name;
                        tag.QuantityIn = s.QuantityIn;
                        tag.QuantityOut = s.QuantityOut;
                        tag.Quantity = s.Quantity;
                        InStockItems.Add(tag);
                    }
                    else
                    {
                        tag1Other.QuantityIn += s.QuantityIn;
                        tag1Other.QuantityOut += s.QuantityOut;
                        tag1Other.Quantity += s.Quantity;
                    }
                }
                InStockItems.Add(tag1Other);
            }
            catch (Exception)
            {
                // Any failure drops the rest of the build with no message; collections already
                // filled keep their rows, and if the failure comes after the resets above, those
                // not yet filled stay empty.
                return;
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// Navigate2UserCommand and Navigate2NotificationCommand do the same thing: push a new
        /// JalmeBex_MessageView through the Navigation of MainPage itself.
        /// </summary>
        public ICommand Navigate2UserCommand => new Command(async e =>
        {
            await ((NavigableElement)Application.Current.MainPage).Navigation.PushAsync(new JalmeBex_MessageView());
        });
        public ICommand Navigate2NotificationCommand => new Command(async e =>
        {
            await ((NavigableElement)Application.Current.MainPage).Navigation.PushAsync(new JalmeBex_MessageView());
        });
        /// <summary>
        /// PopAsync is not awaited, so the command returns at once; the catch covers only
        /// exceptions thrown while the call starts, not ones carried by the returned task.
        /// </summary>
        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                ((NavigableElement)Application.Current.MainPage).Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });
        #endregion

        #region attribute
        /// <summary>
        /// Backing fields for the bindable properties above; in this class each is written only
        /// through SetProperty in its property's setter.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> _items;
        private string _name;
        private string _password;
        private string _pageTitle;
        private JalmeBex_T_ReceiveReturnQuantity _selectedItem;
        private string _loginStatus;
        private ObservableCollection<JalmeBex_T_InStock> _inStockItems;
        private ObservableCollection<JalmeBex_T_InStock> _stockItems;
        private double? _chartheightondevice;
        private ObservableCollection<JalmeBex_T_InStock> _errorOnCustomers;
        private ObservableCollection<JalmeBex_T_InStock> _errorOnKinds;
        private ObservableCollection<JalmeBex_T_InStock> _saleoncustomers;
        private ObservableCollection<JalmeBex_T_InStock> _saleonkinds;
        private string _messagecount;
        private ObservableCollection<JalmeBex_T_Message> _messageitems;
        private ObservableCollection<JalmeBex_T_TopSale> _topsaleitems;
        private ObservableCollection<JalmeBex_T_ReturnOrder> _returnorderitems;
        private string _ordercountinday;
        private string _ordercountinmonth;
        private string _totalamountinday;
        private string _totalamountinmonth;
        private string _curdate;
        private string _curmonth;
        #endregion
    }
}
