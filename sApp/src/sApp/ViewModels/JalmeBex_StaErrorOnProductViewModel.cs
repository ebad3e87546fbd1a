/*
 * Builds pie chart data of error-fix quantities per product over a date range that starts as the
 * current calendar month. When the load command runs, it fetches every error-fix record and keeps
 * those with CollectDate inside FromDate through ToDate. It totals Quantity by product code and
 * name and fills ErrorOnProducts from the largest total down. ExplodeIndex selects one slice of
 * that collection: it clears the previous selection's flag and legend color, then marks the new
 * one with a tint from the pie color list. The FromDate and ToDate setters snap values to the
 * start and end of their days.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_StaErrorOnProductViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_StaErrorOnProductViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;
        private string _pageTitle;
     
        List<Color> colors;
        /// <summary>
        /// Holds the index marked by the previous ExplodeIndex set, or -1 before any selection, so
        /// that entry can be unmarked.
        /// </summary>
        int previousExplodeIndex;

        int explodeIndex;

        /// <summary>
        /// Null until the load command measures the display.
        /// </summary>
        private double? _chartheightondevice = null;
        private ObservableCollection<JalmeBex_T_InStock> _erroronproductkinds;

        private DateTime _fromDate;
        private DateTime _toDate;

        public JalmeBex_StaErrorOnProductViewModel()
        {
            previousExplodeIndex = -1;


            // Both range ends are set on the fields directly, so they skip the setters and get
            // their whole-day times here. For example, on the 17th, 16 days are subtracted to reach
            // the 1st.
            _fromDate = DateTime.Today.AddDays(-DateTime.Today.Day + 1);
            // For example, in a 31-day month on the 10th, 21 days are added to reach the 31st,
            // which then gets a 23:59:59 time.
            _toDate = DateTime.Today.AddDays(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month) - DateTime.Today.Day).AddHours(23).AddMinutes(59).AddSeconds(59);

            // An empty collection exists from construction, so the chart binding and ExplodeIndex
            // never see null before loading.
            ErrorOnProducts = new ObservableCollection<JalmeBex_T_InStock>();

            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// Resolves the store on each access and builds a new JalmeBex_ErrorFixDataStore when
        /// DependencyService returns null.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        

        /// <summary>
        /// Creates the color list lazily on first use and caches it in the colors field.
        /// </summary>
        private List<Color> GetPieColors()
        {
            if (colors == null)
            {
                // A slice's index, wrapped to the list length, is also its index here, so the legend
                // tint for a selected slice comes from the same position in this list.
                colors = new List<Color>(28)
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
        public int ExplodeIndex
        {
            get
            {
                return explodeIndex;
            }
            set
            {
                // The value must be -1 or a valid index into ErrorOnProducts. Any other value
                // throws when the slice is marked below.
                this.explodeIndex = value;
                //Reset the exploded postion of oldnindex values
                if (this.previousExplodeIndex != -1 && ErrorOnProducts != null && ErrorOnProducts.Count > this.previousExplodeIndex)
                {
                    // The guard on Count means a stale previous index beyond the current
                    // collection is ignored rather than throwing.
                    this.ErrorOnProducts[this.previousExplodeIndex].IsExploded = false;
                    this.ErrorOnProducts[this.previousExplodeIndex].LegendBackgroundColor = Color.Transparent;                
                }
                //Set the exploded position of current explode Index
                if (this.explodeIndex != -1 && ErrorOnProducts != null && ErrorOnProducts.Count > 0)
                {
                    this.ErrorOnProducts[this.explodeIndex].IsExploded = true;
                    // The modulo wraps over the 27 listed colors. For example, index 28 maps to
                    // color 1, and MultiplyAlpha(0.4) makes it a translucent legend background.
                    this.ErrorOnProducts[this.explodeIndex].LegendBackgroundColor = this.GetPieColors()[this.explodeIndex % this.GetPieColors().Count].MultiplyAlpha(0.4);
                }

                //Assign current exploded index to the previous explode index
                this.previousExplodeIndex = this.explodeIndex;
            }
        }       
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                // An extra PropertyChanged is raised only when SetProperty returns true for a
                // changed value.
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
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
        public ObservableCollection<JalmeBex_T_InStock> ErrorOnProducts
        {
            get => _erroronproductkinds;
            set
            {
                if (SetProperty(ref _erroronproductkinds, value))
                {
                    RaisePropertyChanged(nameof(ErrorOnProducts));
                }
            }
        }
        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                if (SetProperty(ref _fromDate, value))
                {
                    // The raw value is stored, then trimmed to midnight. For example, 09:15 on the
                    // 3rd becomes 00:00 on the 3rd, so the >= filter takes all of that day.
                    _fromDate = _fromDate.Date;
                    RaisePropertyChanged(nameof(FromDate));
                }
            }
        }
        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                if (SetProperty(ref _toDate, value))
                {
                    // For example, 11:00 on the 25th becomes 23:59:59 on the 25th, so the <=
                    // filter takes records from the rest of that day.
                    _toDate = _toDate.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    RaisePropertyChanged(nameof(ToDate));
                }
            }
        }
        /// <summary>
        /// A fresh Command is built on every read of the property. IsBusy stops overlapping loads,
        /// because a run that starts while another is busy returns immediately.
        /// </summary>
        public ICommand LoadErrorOnProductDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // This reads JalmeBexAppUserInfo.CurStore.Name, so a missing store throws and the
                // load ends in the catch block.
                PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                var displayInfo = DeviceDisplay.MainDisplayInfo;
                var ratio = displayInfo.Density;
                var percentHeight = 0.625;
                // Divides pixel height by density to get device-independent units and keeps 62.5%.
                // For example, 2400 px at density 2.5 gives 960, and 960 × 0.625 = 600.
                ChartHeighOnDevice = displayInfo.Height / ratio * percentHeight;

                // Clearing first leaves an empty chart when the fetch or grouping fails.
                ErrorOnProducts = new ObservableCollection<JalmeBex_T_InStock>();


                // Grouping on both product code and name keeps same-named products with different
                // codes apart. Nullable quantities are summed, and an all-null group becomes 0.
                // For example, entries of 4 and 6 for one product total 10.
                var chartdata = from s in new ObservableCollection<JalmeBex_T_ErrorFix>((await DataStoreErrorFix.GetItemsAsync())
                        .Where(s => s.CollectDate >= FromDate && s.CollectDate <= ToDate)).OrderByDescending(s => s.Quantity)
                                        group s by new { Code = s.ProductCode, Name = s.ProductName } into p
                                        select new { Code = p.Key.Code, Name = p.Key.Name, Quantity = p.Sum(m => m.Quantity).GetValueOrDefault() };
                // Only this sort decides the slice order. For example, totals 10, 15 and 1 are
                // appended as 15, 10, 1, and each Add notifies the chart.
                foreach (var c in chartdata.OrderByDescending(s => s.Quantity))
                {
                    JalmeBex_T_InStock instock = new JalmeBex_T_InStock(c.Name, c.Quantity);
                    ErrorOnProducts.Add(instock);
                }
                return;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                return;
            }
            finally
            {
                // Clears IsBusy after a success, an early return or a caught exception, so the
                // command can be run again.
                IsBusy = false;
            }
        });
        
        public ICommand CloseCommand => new Command((object e) =>
        {
            try
            {
                // PopAsync's task is not awaited, so the command finishes before navigation
                // completes.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        });
    }
}
