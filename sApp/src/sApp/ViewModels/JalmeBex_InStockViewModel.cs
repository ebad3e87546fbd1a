/*
 * Builds a per-product stock summary for the current store up to an end date. LoadDataCommand
 * reads all records from DataStore and keeps in Items those whose shop is
 * JalmeBexAppUserInfo.CurStore and whose OrderDate is no later than ToDate. It then groups them by
 * code, name and unit into summed rows in InStockItems and formats the three column totals as
 * strings. ToDate is held at the last second of its day. IsBusy prevents overlapping loads, and
 * errors are shown in an alert.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Syncfusion.XForms.TabView;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;

namespace sApp.ViewModels
{
    public class JalmeBex_InStockViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;

        private ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> _items;

        private string _name;
        private string _password;
        private string _pageTitle;
        private JalmeBex_T_ReceiveReturnQuantity _selectedItem;
        private string _loginStatus;
        private ObservableCollection<JalmeBex_T_InStock> _inStockItems;
        private string _totalQuantityInEx;
        private string _totalQuantityOutEx;
        private string _totalQuantityEx;
        /// <summary>
        /// Starts as the current moment rather than end of day, because the setter's adjustment
        /// only runs on assignment. Until ToDate is set, records dated later today are filtered
        /// out.
        /// </summary>
        private DateTime _toDate = DateTime.Now;

        public JalmeBex_Client_ExtraViewModel VmJalmeBex_Client_ExtraViewModel { get; set; }

        public JalmeBex_InStockViewModel()
        {
            // Both collections exist from construction, so LoadDataCommand can add to them without
            // null checks and bindings start with empty lists.
            Items = new ObservableCollection<JalmeBex_T_ReceiveReturnQuantity>();
            InStockItems = new ObservableCollection<JalmeBex_T_InStock>();

            _toastService = DependencyService.Get<IToastService>();
            VmJalmeBex_Client_ExtraViewModel = DependencyService.Get<JalmeBex_Client_ExtraViewModel>();
        }

        //----- Data Modal -------
        //Get/Select
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity>>() ?? new JalmeBex_InStockDataStore();

        public string PageTitle
        {
            get => _pageTitle;
            set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged(nameof(PageTitle)); }
        }

        public string TotalQuantityInEx
        {
            get => _totalQuantityInEx;
            set { if (SetProperty(ref _totalQuantityInEx, value)) RaisePropertyChanged(nameof(TotalQuantityInEx)); }
        }
        public string TotalQuantityOutEx
        {
            get => _totalQuantityOutEx;
            set { if (SetProperty(ref _totalQuantityOutEx, value)) RaisePropertyChanged(nameof(TotalQuantityOutEx)); }
        }
        public string TotalQuantityEx
        {
            get => _totalQuantityEx;
            set { if (SetProperty(ref _totalQuantityEx, value)) RaisePropertyChanged(nameof(TotalQuantityEx)); }
        }

        public ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> Items
        {
            get => _items;
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged(nameof(Items)); }
        }

        public ObservableCollection<JalmeBex_T_InStock> InStockItems
        {
            get => _inStockItems;
            set { if (SetProperty(ref _inStockItems, value)) RaisePropertyChanged(nameof(InStockItems)); }
        }

        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                if (SetProperty(ref _toDate, value))
                {
                    // Worked example: picking a date whose time is 08:30 stores that same date at
                    // 23:59:59, so records from any time that day pass the OrderDate filter. The
                    // adjustment is skipped when SetProperty sees an unchanged value.
                    _toDate = _toDate.Date.Add(new TimeSpan(23, 59, 59));
                    // Raised after the adjustment, so the view reads back the end-of-day value.
                    RaisePropertyChanged(nameof(ToDate));
                }
            }
        }

        //Command
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(

                    async (e) =>
                    {
                        // A tap while a load is still running is ignored.
                        if (IsBusy) return;
                        IsBusy = true;

                        try
                        {
                            //Information
                            Items.Clear();
                            // Items has just been cleared, so if this fetch fails the list stays
                            // empty while InStockItems and the totals keep the previous load's
                            // results.
                            var tempList = await DataStore.GetItemsAsync();
                            foreach (var item in tempList)
                            {
                                // Records from other stores and records dated after ToDate are
                                // skipped. Each kept record has its display fields reset before it
                                // is added.
                                if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                                if (item.OrderDate > ToDate) continue;
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                Items.Add(item);
                            }

                            // Records sharing Code, Name and UnitName collapse into one row. For
                            // example, two records with QuantityIn 5 and 3 give one row with
                            // QuantityIn 8. Sum over nullable values skips nulls, and rows are
                            // ordered by total QuantityIn, largest first.
                            var query = Items.GroupBy(p => new { p.Code, p.Name, p.UnitName })
                                .Select(s => new { s.Key.Code, s.Key.Name, s.Key.UnitName,
                                    QuantityIn = s.Sum(m => m.QuantityIn),
                                    QuantityOut = s.Sum(m => m.QuantityOut),
                                    QuantityInStock = s.Sum(m => m.Quantity)
                                }).OrderByDescending(s => s.QuantityIn);

                            // A new collection is assigned rather than cleared, so the setter
                            // raises a change for the whole list.
                            InStockItems = new ObservableCollection<JalmeBex_T_InStock>();
                            JalmeBex_T_InStock otherInStockItem = new JalmeBex_T_InStock();
                            otherInStockItem.Name = "Khác";
                            otherInStockItem.QuantityIn = 0;
                            otherInStockItem.QuantityOut = 0;
                            otherInStockItem.Quantity = 0;

                            foreach (var item in query)
                            {
                                var add = new JalmeBex_T_InStock();
                                // Code is not copied, so two groups that differ only in Code
                                // appear as separate rows showing the same name and unit.
                                add.Name = item.Name;
                                add.UnitName = item.UnitName;
                                add.QuantityIn = item.QuantityIn.HasValue ? Convert.ToDouble(item.QuantityIn) : (double?)null;
                                add.QuantityOut = item.QuantityOut.HasValue ? Convert.ToDouble(item.QuantityOut) : (double?)null;
                                add.Quantity = item.QuantityInStock.HasValue ? Convert.ToDouble(item.QuantityInStock) : (double?)null;

                                InStockItems.Add(add);
                            }

                            // Totals are taken over the grouped rows. Sum over double? ignores
                            // nulls and yields 0 for an empty list, so a store with no matching
                            // records shows zero totals.
                            double? totalQuantityIn = InStockItems.Sum(x => x.QuantityIn);
                            double? totalQuantityOut = InStockItems.Sum(x => x.QuantityOut);
                            double? totalQuantity = InStockItems.Sum(x => x.Quantity);

                            // Each total is turned into text with ToString and then passed to
                            // UString.ConvertToVNNumber, whose result is the displayed string.
                            TotalQuantityInEx = UString.ConvertToVNNumber(totalQuantityIn.ToString());
                            TotalQuantityOutEx = UString.ConvertToVNNumber(totalQuantityOut.ToString());
                            TotalQuantityEx = UString.ConvertToVNNumber(totalQuantity.ToString());

                        }
                        catch (Exception ex)
                        {
                            // IsBusy is cleared before the alert is awaited, so a new load can
                            // start while the alert is still open.
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", ex.Message, "Đóng");
                        }
                        finally
                        {
                            // Clearing IsBusy in finally lets the next load run even after a
                            // failure; any exception is shown to the user by the catch above.
                            IsBusy = false;
                        }
                    });
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new Command(
                    (e) =>
                    {
                        //Exception: Navigation list của popup nav không hoạt động của MainPage
                        try
                        {
                            // PopAsync is not awaited, so the catch only covers exceptions thrown
                            // before the navigation task is returned.
                            Application.Current.MainPage.Navigation.PopAsync();
                        }
                        catch (Exception) { }
                    }
                );
            }
        }
    }
}
