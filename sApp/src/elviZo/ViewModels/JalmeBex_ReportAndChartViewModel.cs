/*
 * Builds the data for a report dashboard. LoadChartStockDataCommand reads every tag and every
 * error-fix record from the injected data stores, groups them by product kind or by customer, and
 * fills six ObservableCollection properties that chart views bind to. Collections are replaced
 * rather than cleared, so each replacement raises a property change and the bound chart redraws.
 * ExplodeIndex highlights one slice of the StockItems pie and un-highlights the one set before it,
 * using the shared palette from GetPieColors. The remaining commands push report views onto the
 * navigation stack or pop the current page.
 */
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace elviZo.ViewModels
{
    public class JalmeBex_ReportAndChartViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor from the DependencyService registry.
        /// </summary>
        private readonly IToastService _toastService;
        private ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> _items;
        private string _name;
        private string _password;
        private string _pageTitle;
        private JalmeBex_T_ReceiveReturnQuantity _selectedItem;
        private string _loginStatus;
        private ObservableCollection<JalmeBex_T_InStock> _inStockItems;
        /// <summary>
        /// Built on first use by GetPieColors and reused afterwards. ExplodeIndex indexes into it
        /// modulo its length.
        /// </summary>
        private List<Color> colors;
        /// <summary>
        /// Only previousExplodeIndex is initialised to -1, which means no slice has been exploded
        /// yet. explodeIndex starts at the default 0.
        /// </summary>
        private int explodeIndex, previousExplodeIndex = -1;
        private ObservableCollection<JalmeBex_T_InStock> _stockItems;
        /// <summary>
        /// Chart height in device-independent units, computed from the main display each time the
        /// load command runs. It stays null until then.
        /// </summary>
        private double? _chartheightondevice;
        private ObservableCollection<JalmeBex_T_InStock> _errorOnCustomers;
        private ObservableCollection<JalmeBex_T_InStock> _errorOnKinds;
        private ObservableCollection<JalmeBex_T_InStock> _saleoncustomers;
        private ObservableCollection<JalmeBex_T_InStock> _saleonkinds;
        /// <summary>
        /// Resolved from DependencyService in the constructor.
        /// </summary>
        public JalmeBex_Client_ExtraViewModel VmJalmeBex_Client_ExtraViewModel { get; set; }

        /// <summary>
        /// Every collection starts empty rather than null, so bindings and the ExplodeIndex setter
        /// have something to read before the load command has run.
        /// </summary>
        public JalmeBex_ReportAndChartViewModel()
        {
            SelectedItem = new JalmeBex_T_ReceiveReturnQuantity();
            Items = new ObservableCollection<JalmeBex_T_ReceiveReturnQuantity>();
            ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
            ErrorOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
            SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
            SaleOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
            InStockItems = new ObservableCollection<JalmeBex_T_InStock>();
            StockItems = new ObservableCollection<JalmeBex_T_InStock>();
            _toastService = DependencyService.Get<IToastService>();
            VmJalmeBex_Client_ExtraViewModel = DependencyService.Get<JalmeBex_Client_ExtraViewModel>();
        }

        /// <summary>
        /// Each access looks the store up again. When the lookup yields null, a new concrete store
        /// is constructed on that access. The receive/return store falls back to the in-stock store
        /// type.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity>>() ?? new JalmeBex_InStockDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ErrorCollect> DataStoreErrorCollect => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorCollect>>() ?? new JalmeBex_ErrorCollectDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Message> DataStoreMessage => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Message>>() ?? new JalmeBex_MessageDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();

        /// <summary>
        /// Builds the 27-colour list once and hands back the same instance afterwards, so the pie
        /// and the legend tint in ExplodeIndex read matching colours by index.
        /// </summary>
        private List<Color> GetPieColors()
        {
            if (colors == null)
            {
                colors = new List<Color>()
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
                    Color.FromRgba(27, 129, 186, 255)
                };
            }
            return colors;
        }
        /// <summary>
        /// Setting the index moves the pie highlight. Example: with previousExplodeIndex at 2 and a
        /// new value of 5, item 2 loses its explosion and legend tint, and item 5 is exploded and
        /// tinted with palette colour 5. Setting -1 only clears the previous slice. The setter
        /// raises no property-change event itself; the visible change is carried by the two item
        /// properties.
        /// </summary>
        public int ExplodeIndex
        {
            get => explodeIndex;
            set
            {
                explodeIndex = value;
                // The bounds check on the old index matters because StockItems may have been
                // replaced by a shorter collection since that index was stored.
                if (previousExplodeIndex != -1 && StockItems != null && previousExplodeIndex < StockItems.Count)
                {
                    StockItems[previousExplodeIndex].IsExploded = false;
                    StockItems[previousExplodeIndex].LegendBackgroundColor = Color.Transparent;
                }
                if (explodeIndex != -1 && StockItems != null && StockItems.Count > 0)
                {
                    StockItems[explodeIndex].IsExploded = true;
                    // The legend tint uses the pie colour at the same index at 40% alpha. The
                    // index must be below StockItems.Count, or the indexer throws; the palette
                    // repeats after its 27 entries.
                    StockItems[explodeIndex].LegendBackgroundColor = GetPieColors()[explodeIndex % GetPieColors().Count].MultiplyAlpha(0.4);
                }
                // This is remembered even when StockItems is empty. A later set will then reset
                // this index on whatever collection is current, if the index is in range.
                previousExplodeIndex = explodeIndex;
            }
        }
        public string PageTitle
        {
            get => _pageTitle;
            // RaisePropertyChanged runs only when SetProperty reports that the stored value
            // changed. Every property below follows the same pattern.
            set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged(nameof(PageTitle)); }
        }
        /// <summary>
        /// Set by the load command to 62.5% of the screen height in device-independent units.
        /// </summary>
        public double? ChartHeighOnDevice
        {
            get => _chartheightondevice;
            set { if (SetProperty(ref _chartheightondevice, value)) RaisePropertyChanged(nameof(ChartHeighOnDevice)); }
        }
        public string Name
        {
            get => _name;
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged(nameof(Name)); }
        }
        public string Password
        {
            get => _password;
            set { if (SetProperty(ref _password, value)) RaisePropertyChanged(nameof(Password)); }
        }
        public string LoginStatus
        {
            get => _loginStatus;
            set { if (SetProperty(ref _loginStatus, value)) RaisePropertyChanged(nameof(LoginStatus)); }
        }
        public JalmeBex_T_ReceiveReturnQuantity SelectedItem
        {
            get => _selectedItem;
            set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged(nameof(SelectedItem)); }
        }
        public ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> Items
        {
            get => _items;
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged(nameof(Items)); }
        }
        public ObservableCollection<JalmeBex_T_InStock> ErrorOnCustomers
        {
            get => _errorOnCustomers;
            set { if (SetProperty(ref _errorOnCustomers, value)) RaisePropertyChanged(nameof(ErrorOnCustomers)); }
        }
        public ObservableCollection<JalmeBex_T_InStock> ErrorOnKinds
        {
            get => _errorOnKinds;
            set { if (SetProperty(ref _errorOnKinds, value)) RaisePropertyChanged(nameof(ErrorOnKinds)); }
        }
        public ObservableCollection<JalmeBex_T_InStock> SaleOnCustomers
        {
            get => _saleoncustomers;
            set { if (SetProperty(ref _saleoncustomers, value)) RaisePropertyChanged(nameof(SaleOnCustomers)); }
        }
        public ObservableCollection<JalmeBex_T_InStock> SaleOnKinds
        {
            get => _saleonkinds;
            set { if (SetProperty(ref _saleonkinds, value)) RaisePropertyChanged(nameof(SaleOnKinds)); }
        }
        public ObservableCollection<JalmeBex_T_InStock> InStockItems
        {
            get => _inStockItems;
            set { if (SetProperty(ref _inStockItems, value)) RaisePropertyChanged(nameof(InStockItems)); }
        }
        public ObservableCollection<JalmeBex_T_InStock> StockItems
        {
            get => _stockItems;
            set { if (SetProperty(ref _stockItems, value)) RaisePropertyChanged(nameof(StockItems)); }
        }
        /// <summary>
        /// The property body builds a new Command on each read, so a binding holds whichever
        /// instance it read. The IsBusy check makes a second execution return at once while one is
        /// still running.
        /// </summary>
        public ICommand LoadChartStockDataCommand =>
            new Command(
                async delegate (object e)
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    try
                    {
                        // Reads the current store's name. A null CurStore throws here, the catch
                        // absorbs it, and the charts keep their previous collections.
                        PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var chartHeightDensity = mainDisplayInfo.Density;
                        var chartPercentage = 0.625;
                        // Dividing pixel height by density gives device-independent units.
                        // Example: a 2340-pixel screen at density 3 gives 780, and 780 × 0.625 =
                        // 487.5.
                        ChartHeighOnDevice = (mainDisplayInfo.Height / chartHeightDensity) * chartPercentage;

                        // Fresh empty collections are assigned before the awaits, so the bound
                        // charts show nothing while data loads. Later Add calls go into these new
                        // instances unless a collection is replaced again below.
                        ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                        ErrorOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
                        SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                        SaleOnKinds = new ObservableCollection<JalmeBex_T_InStock>();
                        StockItems = new ObservableCollection<JalmeBex_T_InStock>();
                        InStockItems = new ObservableCollection<JalmeBex_T_InStock>();

                        // tags and fixes are each loaded once and then read by several queries
                        // below. Each query is lazy and re-enumerates its source when its foreach
                        // runs.
                        var tags = await DataStoreTag.GetItemsAsync();
                        // The descending sort does not affect the grouped totals below, because
                        // those queries sort their own output.
                        tags = tags.OrderByDescending(s => s.Quantity);
                        var fixes = await DataStoreErrorFix.GetItemsAsync();
                        fixes = fixes.OrderByDescending(s => s.Quantity);

                        // Groups by the code and name pair, so one code with two different names
                        // gives two rows. Sum over a nullable quantity skips nulls and returns 0
                        // rather than null, so .Value does not throw even for a group whose
                        // quantities are all null.
                        var errorkinds = from f in fixes
                                         group f by new { Code = f.ProductKindCode, Name = f.ProductKindName } into f
                                         select new { Code = f.Key.Code, Name = f.Key.Name, Quantity = (double)f.Sum(d => d.Quantity).Value };

                        errorkinds = errorkinds.OrderByDescending(s => s.Quantity);

                        // Each error kind becomes one row with its total. There is no top-four cut
                        // and no "Khác" row here.
                        foreach (var kind in errorkinds)
                        {
                            var k = new JalmeBex_T_InStock(kind.Name, kind.Quantity);
                            ErrorOnKinds.Add(k);
                        }


                        // The three customer queries group the same fixes the same way. Each puts
                        // the customer's fix total into a different field and zeros into the other
                        // two.
                        var q_tao_thiet_bi_loi_mua = from f in fixes
                                                     group f by new { Code = f.CustomerCode, Name = f.CustomerName } into f
                                                     select new { Code = f.Key.Code, Name = f.Key.Name, QuantityIn = (double)f.Sum(d => d.Quantity).Value, QuantityOut = 0.0, Quantity = 0.0 };

                        var q_tao_thiet_bi_loi_ban = from f in fixes
                                                     group f by new { Code = f.CustomerCode, Name = f.CustomerName } into f
                                                     select new { Code = f.Key.Code, Name = f.Key.Name, QuantityIn = 0.0, QuantityOut = (double)f.Sum(d => d.Quantity).Value, Quantity = 0.0 };

                        var q_sua_thiet_bi_loi = from f in fixes
                                                 group f by new { Code = f.CustomerCode, Name = f.CustomerName } into f
                                                 select new { Code = f.Key.Code, Name = f.Key.Name, QuantityIn = 0.0, QuantityOut = 0.0, Quantity = (double)f.Sum(d => d.Quantity).Value };


                        // Union drops rows that are equal in every field. Two rows from different
                        // queries can match only when the total is zero, so no total is lost.
                        var q_tao_thiet_bi_loi = q_tao_thiet_bi_loi_mua.Union(q_tao_thiet_bi_loi_ban).Union(q_sua_thiet_bi_loi);
                        // Regrouping adds the three fields per customer. Example: a customer with
                        // fixes of 2 and 3 ends with QuantityIn 5, QuantityOut 5 and Quantity 5.
                        // Rows are then ranked by Quantity.
                        var q_tao_thiet_bi_loi_merger = (from f in q_tao_thiet_bi_loi
                                                         group f by new { f.Code, f.Name } into f
                                                         select new
                                                         {
                                                             Code = f.Key.Code,
                                                             Name = f.Key.Name,
                                                             QuantityIn = f.Sum(d => d.QuantityIn),
                                                             QuantityOut = f.Sum(d => d.QuantityOut),
                                                             Quantity = f.Sum(d => d.Quantity)
                                                         }).OrderByDescending(s => s.Quantity);

                        // Counter for the top-four cut. Rows past the fourth are summed into the
                        // "Khác" row.
                        int i = 0;
                        var errorCustomer_ohter = new JalmeBex_T_InStock()
                        {
                            Code = "Khác",
                            Name = "Khác",
                            QuantityIn = 0,
                            QuantityOut = 0,
                            Quantity = 0
                        };

                        // Replaced again, which drops the collection assigned earlier in this run
                        // and raises one more change event before rows are added.
                        ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                        foreach (var icharttype in q_tao_thiet_bi_loi_merger)
                        {
                            // The post-increment lets positions 0 to 3 through. Example: six
                            // customers with totals 9, 7, 5, 4, 2 and 1 give four rows plus a
                            // "Khác" row holding 3.
                            if (i++ < 4)
                            {
                                var stock = new JalmeBex_T_InStock()
                                {
                                    Code = icharttype.Code,
                                    Name = icharttype.Name,
                                    QuantityIn = icharttype.QuantityIn,
                                    QuantityOut = icharttype.QuantityOut,
                                    Quantity = icharttype.Quantity
                                };
                                ErrorOnCustomers.Add(stock);
                            }
                            else
                            {
                                errorCustomer_ohter.QuantityIn += icharttype.QuantityIn;
                                errorCustomer_ohter.QuantityOut += icharttype.QuantityOut;
                                errorCustomer_ohter.Quantity += icharttype.Quantity;
                            }


                        }
                        // The "Khác" row is appended even when there are four or fewer customers.
                        // In that case all its quantities are 0.
                        ErrorOnCustomers.Add(errorCustomer_ohter);


                        // Status 3 counts as sold. Each kind appears as one row with its total
                        // quantity.
                        var salekinds = from t in tags
                                        where t.CurrentStatus == 3
                                        group t by new { Code = t.ProductKindCode, Name = t.ProductKindName } into t
                                        select new { Code = t.Key.Code, Name = t.Key.Name, Quantity = t.Sum(d => d.Quantity) };

                        salekinds = salekinds.OrderByDescending(s => s.Quantity);

                        // Each sold kind becomes one row, with no top-four cut, unlike the
                        // customer chart below.
                        foreach (var icharttype in salekinds)
                        {
                            // This sum was not cast to double, so .Value unwraps the nullable
                            // total before it is passed to the two-argument constructor.
                            var stock = new JalmeBex_T_InStock(icharttype.Name, icharttype.Quantity.Value);
                            SaleOnKinds.Add(stock);
                        }


                        // Uses the same status-3 filter as the kind query, but groups by customer
                        // code and name instead.
                        var salecustomers = from t in tags
                                            where t.CurrentStatus == 3
                                            group t by new { Code = t.CustomerCode, Name = t.CustomerName } into t
                                            select new { Code = t.Key.Code, Name = t.Key.Name, Quantity = ((double)t.Sum(d => d.Quantity).Value) };

                        salecustomers = salecustomers.OrderByDescending(s => s.Quantity);
                        // The counter is shared with the error-customer loop, so it must be reset
                        // before this second top-four cut.
                        i = 0;
                        var sale_customer_ohter = new JalmeBex_T_InStock()
                        {
                            Code = "Khác",
                            Name = "Khác",
                            QuantityIn = 0,
                            QuantityOut = 0,
                            Quantity = 0
                        };

                        SaleOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
                        foreach (var icharttype in salecustomers)
                        {
                            if (i++ < 4)
                            {
                                // Only Quantity is copied. QuantityIn and QuantityOut keep
                                // whatever the parameterless constructor leaves.
                                var stock = new JalmeBex_T_InStock() { Code = icharttype.Code, Name = icharttype.Name, Quantity = icharttype.Quantity };
                                SaleOnCustomers.Add(stock);
                            }
                            else
                            {
                                sale_customer_ohter.Quantity += icharttype.Quantity;
                            }
                        }
                        // As in the error chart, the "Khác" row is always appended. It holds the
                        // total of every customer past the fourth.
                        SaleOnCustomers.Add(sale_customer_ohter);

                        // Status-2 rows feed StockItems, which is the collection whose slices
                        // ExplodeIndex highlights.
                        var stockkinds = from t in tags
                                         where t.CurrentStatus == 2
                                         group t by new { Code = t.ProductKindCode, Name = t.ProductKindName } into t
                                         select new { Code = t.Key.Code, Name = t.Key.Name, Quantity = t.Sum(d => d.Quantity) };

                        stockkinds = stockkinds.OrderByDescending(s => s.Quantity);

                        // Every status-2 kind is added in descending order of total, so palette
                        // index n matches the n-th largest slice.
                        foreach (var icharttype in stockkinds)
                        {
                            var stock = new JalmeBex_T_InStock(icharttype.Name, icharttype.Quantity.Value);
                            StockItems.Add(stock);
                        }

                        // Per product kind, q1 totals status 2 and 3 together as QuantityIn, q2
                        // totals status 3 as QuantityOut, and q3 totals status 2 as Quantity.
                        var q1 = from t in tags
                                 where t.CurrentStatus == 3 || t.CurrentStatus == 2
                                 group t by new { Code = t.ProductKindCode, Name = t.ProductKindName } into t
                                 select new { Code = t.Key.Code, Name = t.Key.Name, QuantityIn = (double)t.Sum(d => d.Quantity).Value, QuantityOut = 0.0, Quantity = 0.0 };

                        var q2 = from t in tags
                                 where t.CurrentStatus == 3
                                 group t by new { Code = t.ProductKindCode, Name = t.ProductKindName } into t
                                 select new { Code = t.Key.Code, Name = t.Key.Name, QuantityIn = 0.0, QuantityOut = (double)t.Sum(d => d.Quantity).Value, Quantity = 0.0 };

                        var q3 = from t in tags
                                 where t.CurrentStatus == 2
                                 group t by new { Code = t.ProductKindCode, Name = t.ProductKindName } into t
                                 select new { Code = t.Key.Code, Name = t.Key.Name, QuantityIn = 0.0, QuantityOut = 0.0, Quantity = (double)t.Sum(d => d.Quantity).Value };


                        // As with the customer merge, Union can drop only all-zero duplicates.
                        // After regrouping, each kind has QuantityIn equal to QuantityOut plus
                        // Quantity. Example: 4 sold and 6 with status 2 give QuantityIn 10,
                        // QuantityOut 4 and Quantity 6.
                        var q = q1.Union(q2).Union(q3);
                        // Sorted by QuantityIn, so the top four here are the kinds with the
                        // largest combined total. The customer charts above rank by Quantity
                        // instead.
                        var qq = q.GroupBy(c => new { c.Code, c.Name })
                                    .Select(s =>
                                    new
                                    {
                                        s.Key.Code,
                                        s.Key.Name,
                                        QuantityIn = s.Sum(m => m.QuantityIn),
                                        QuantityOut = s.Sum(m => m.QuantityOut),
                                        Quantity = s.Sum(m => m.Quantity)
                                    }).OrderByDescending(s => s.QuantityIn);


                        // A separate counter for the in-stock top-four cut; it works like i above.
                        int j = 0;
                        var inStockItemsother = new JalmeBex_T_InStock()
                        {
                            Code = "Khác",
                            Name = "Khác",
                            QuantityIn = 0,
                            QuantityOut = 0,
                            Quantity = 0
                        };

                        // Replaced once more before filling, as with the two customer collections.
                        InStockItems = new ObservableCollection<JalmeBex_T_InStock>();
                        foreach (var icharttype in qq)
                        {
                            if (j++ < 4)
                            {
                                var stock = new JalmeBex_T_InStock()
                                {
                                    Code = icharttype.Code,
                                    Name = icharttype.Name,
                                    QuantityIn = icharttype.QuantityIn,
                                    QuantityOut = icharttype.QuantityOut,
                                    Quantity = icharttype.Quantity
                                };
                                InStockItems.Add(stock);
                            }
                            else
                            {
                                inStockItemsother.QuantityIn += icharttype.QuantityIn;
                                inStockItemsother.QuantityOut += icharttype.QuantityOut;
                                inStockItemsother.Quantity += icharttype.Quantity;
                            }

                        }
                        // Always appended. It holds the summed fields of every kind past the
                        // fourth, or zeros when there are four or fewer kinds.
                        InStockItems.Add(inStockItemsother);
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
        /// This command and the notification command both push a new JalmeBex_MessageView, and each
        /// run creates a fresh page instance.
        /// </summary>
        public ICommand Navigate2UserCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MessageView());
        });

        public ICommand Navigate2NotificationCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MessageView());
        });

        /// <summary>
        /// Each report command below pushes a newly constructed view. None of them reads its
        /// parameter or checks IsBusy.
        /// </summary>
        public ICommand Navigate2StaErrorOnCustomerCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaErrorOnCustomerView());
        });
        public ICommand Navigate2StaErrorOnProductKindCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaErrorOnProductKindView());
        });
        public ICommand Navigate2StaErrorOnProductCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaErrorOnProductView());
        });

        public ICommand Navigate2NextCareOnProductCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_RptNexCareOnProductView());
        });

        public ICommand Navigate2NextCareOnProductPartCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_RptNexCareOnProductPartView());
        });

        public ICommand Navigate2ProductPartReplaceOnPeriodCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_RptProductPartReplaceView());
        });

        public ICommand Navigate2StaffCostOnFixCommand => new Command(async delegate (object e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_RptStaffCostView());
        });


        /// <summary>
        /// PopAsync is started without being awaited, so the command returns at once. The catch
        /// sees only exceptions raised before the call hands back its task.
        /// </summary>
        public ICommand CloseCommand => new Command(delegate (object e)
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });
    }
}
