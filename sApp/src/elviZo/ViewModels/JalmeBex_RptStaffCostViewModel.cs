/*
 * A report view model that totals repair work per staff member over a date range. The constructor
 * sets the range to the current calendar month, and the FromDate and ToDate setters widen any
 * chosen value to cover whole days. LoadStaffCostDataCommand first sets the title from the current
 * store and the chart height from the screen. It then loads every error-fix record into
 * ErrorFixes, keeping those finished in the range with a high enough status. Finally it groups
 * them into StaffCost rows with summed quantity and quantity × cost. Errors during loading are
 * shown as a toast, and CloseCommand pops the page.
 */
using elviZo.Azures;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_RptStaffCostViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// A display row for one group. Cost and Ammount are already formatted strings, while Quantity
    /// stays numeric.
    /// </summary>
    public class StaffCost
    {
        public string FixPersonName { get; set; }
        public string Cost { get; set; }
        public double Quantity { get; set; }
        public string Ammount { get; set; }
    }

    public class JalmeBex_RptStaffCostViewModel : ViewModelBase
    {
        #region Fields

        private readonly IToastService _toastService;
        private string _pageTitle;
        private List<Color> colors;
        private int previousExplodeIndex, explodeIndex;

        private double? _chartheightondevice;

        ObservableCollection<JalmeBex_T_InStock> _erroronproductkinds;

        private DateTime _fromDate, _toDate;

        private ObservableCollection<JalmeBex_T_Tag> _tags;

        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixes;
        private ObservableCollection<StaffCost> _staffcosts;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="JalmeBex_RptStaffCostViewModel"/> class.
        /// </summary>
        public JalmeBex_RptStaffCostViewModel()
        {
            previousExplodeIndex = -1;

            // First day of the current month at midnight, matching the setter's truncation.
            _fromDate = DateTime.Now.Date.AddDays(-System.DateTime.Now.Day + 1);
            // Last day of the current month at 23:59:59.
            _toDate = DateTime.Now.Date.AddDays(System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month) - System.DateTime.Now.Day).Add(new TimeSpan(23, 59, 59));

            // All three lists start empty so bindings have a non-null collection before the first
            // load.
            Tags = new ObservableCollection<JalmeBex_T_Tag>();
            ErrorFixes = new ObservableCollection<JalmeBex_T_ErrorFix>();
            StaffCosts = new ObservableCollection<StaffCost>();

            _toastService = DependencyService.Get<IToastService>(); // Resolving IToastService

        }
        #endregion

        #region Dependence Injection
        /// <summary>
        /// Resolved on every read, falling back to a newly built concrete store when
        /// DependencyService yields none.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix
        {
            get => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        }

        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag
        {
            get => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Gets a pie colors.
        /// </summary>
        /// <returns>The pie colors.</returns>
        List<Color> GetPieColors()
        {
            // The list is built lazily on the first call, then the same 27-color instance is
            // reused.
            if (colors == null)
            {
                colors = new List<Color>()
                {
                    Color.FromRgba(0x1d, 0xc8, 0xaf, 255),
                    Color.FromRgba(0x1e, 0x7c, 0xb0, 255),
                    Color.FromRgba(0x1f, 0x65, 0xb2, 255),
                    Color.FromRgba(0x20, 0xb8, 0xba, 255),
                    Color.FromRgba(0x21, 0xad, 0xea, 255),
                    Color.FromRgba(0x22, 0x8a, 0xed, 255),
                    Color.FromRgba(0x23, 0x84, 0xee, 255),
                    Color.FromRgba(0x24, 0xb4, 0xeb, 255),
                    Color.FromRgba(0x25, 0x86, 0x7c, 255),
                    Color.FromRgba(0x0a, 0xa8, 0x80, 255),
                    Color.FromRgba(0x0b, 0xba, 0x8b, 255),
                    Color.FromRgba(0x0c, 0xd5, 0x8d, 255),
                    Color.FromRgba(0x0d, 0x71, 0x93, 255),
                    Color.FromRgba(0x0e, 0x72, 0x95, 255),
                    Color.FromRgba(0x0f, 0x73, 0x99, 255),
                    Color.FromRgba(0x10, 0x74, 0x9e, 255),
                    Color.FromRgba(0x11, 0x75, 0x9f, 255),
                    Color.FromRgba(0x12, 0x76, 0xa3, 255),
                    Color.FromRgba(0x13, 0x77, 0xa8, 255),
                    Color.FromRgba(0x14, 0x7a, 0xa9, 255),
                    Color.FromRgba(0x15, 0x7c, 0xeb, 255),
                    Color.FromRgba(0x16, 0x80, 0xa8, 255),
                    Color.FromRgba(0x17, 0xb2, 0xa8, 255),
                    Color.FromRgba(0x18, 0xbb, 0xa8, 255),
                    Color.FromRgba(0x19, 0x81, 0xa8, 255),
                    Color.FromRgba(0x1a, 0xbb, 0xa8, 255),
                    Color.FromRgba(0x1b, 0x81, 0xba, 255),
                };
            }
            return colors;

        }

        #endregion

        #region PropertiesInputValue
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged("PageTitle"); }
            }
        }

        public double? ChartHeighOnDevice
        {
            get
            {
                return _chartheightondevice;
            }
            set
            {
                if (SetProperty(ref _chartheightondevice, value)) { RaisePropertyChanged("ChartHeighOnDevice"); }
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> Tags
        {
            get
            {
                return _tags;
            }
            set
            {
                if (SetProperty(ref _tags, value)) { RaisePropertyChanged("Tags"); }
            }
        }
        /// <summary>
        /// Holds only the filtered records that feed the per-staff grouping. It is rebuilt on each
        /// load.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixes
        {
            get
            {
                return _errorfixes;
            }
            set
            {
                if (SetProperty(ref _errorfixes, value)) { RaisePropertyChanged("ErrorFixes"); }
            }
        }
        public ObservableCollection<StaffCost> StaffCosts
        {
            get
            {
                return _staffcosts;
            }
            set
            {
                if (SetProperty(ref _staffcosts, value)) { RaisePropertyChanged("StaffCosts"); }
            }
        }
        public DateTime FromDate
        {
            get
            {
                return _fromDate;
            }
            set
            {
                if (SetProperty(ref _fromDate, value))
                {
                    // After storing, the time is stripped, so FromDate is always midnight and the
                    // notification exposes the truncated value.
                    _fromDate = _fromDate.Date;
                    RaisePropertyChanged("FromDate");
                }
            }

        }
        public DateTime ToDate
        {
            get
            {
                return _toDate;
            }
            set
            {
                if (SetProperty(ref _toDate, value))
                {
                    // Any chosen day is stored as that day at 23:59:59, so the inclusive filter
                    // covers the whole day.
                    _toDate = _toDate.Date.Add(new TimeSpan(23, 59, 59));
                    RaisePropertyChanged("ToDate");
                }
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// IsBusy is set before the first await, so taps during a load are ignored.
        /// </summary>
        public ICommand LoadStaffCostDataCommand => new Command<object>(async e =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Reads CurStore.Name, so CurStore must be set before this runs; otherwise the
                // catch below ends the load and shows the error.
                PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                // Height (in pixels)
                var height = mainDisplayInfo.Height;
                var density = mainDisplayInfo.Density;
                // The chart uses 5/8 of the screen height in device-independent units. For
                // example, 1920 px at density 2 gives 960 × 0.625 = 600.
                var perOfChart = 5f / 8f;

                ChartHeighOnDevice = ((height / density) * perOfChart);


                // Every record is fetched and then filtered on the device.
                var _errorfixes = await DataStoreErrorFix.GetItemsAsync();
                // A new collection replaces the previous one, so running the load again does not
                // add to earlier results.
                ErrorFixes = new ObservableCollection<JalmeBex_T_ErrorFix>();

                foreach(var e1 in _errorfixes)
                {
                    // The range test uses FinishFixDate and is inclusive at both ends.
                    if(e1.FinishFixDate >= FromDate && e1.FinishFixDate <= ToDate)
                    {
                        // Only records with IdFixStatus of 3 or higher count toward staff cost.
                        if(e1.IdFixStatus>=3)
                        {
                            ErrorFixes.Add(e1);
                        }
                    }
                }

                // Cost is part of the grouping key, so one person with two different Cost values
                // gets two rows. For example, cost "50000" with quantities 2 and 3 gives Quantity
                // 5 and Ammount 5 × 50000 = 250000. Sum skips null quantities. Cost is parsed with
                // double.Parse, and a non-numeric Cost throws FormatException.
                var _groupStaffCost = from ext in ErrorFixes
                                      group ext by new { ext.IdFixPerson, ext.FixPersonName, ext.Cost }
                         into gext
                                      select new
                                      {
                                          FixPersonName = gext.Key.FixPersonName,
                                          Cost = gext.Key.Cost,
                                          Quantity = gext.Sum(m => m.Quantity),
                                          Ammount = gext.Sum(m => m.Quantity) * (double.Parse(gext.Key.Cost))
                                      };

                StaffCosts = new ObservableCollection<StaffCost>();
                // The query is deferred, so grouping and parsing happen during this loop. Any
                // parse failure is raised here and shown by the catch below.
                foreach (var eF in _groupStaffCost)
                {
                    var _staffcost = new StaffCost()
                    {
                        FixPersonName = eF.FixPersonName,
                        Cost = UString.ConvertToVNNumber(eF.Cost, 0),
                        Quantity = eF.Quantity.Value,
                        Ammount = UString.ConvertToVNNumber(eF.Ammount.ToString(), 0)
                    };
                    StaffCosts.Add(_staffcost);
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                // The load stops at the first error and the exception message is shown as a long
                // toast. ErrorFixes and StaffCosts keep whatever was added before the failure.
                _toastService.LongAlert(ex.Message);
            }
            finally
            {
                // Runs after both success and failure, so IsBusy is always cleared and the command
                // can be run again.
                IsBusy = false;
            }
        });

        public ICommand CloseCommand => new Command<object>(e =>
        {
            try
            {
                // The pop is started without awaiting it, so exceptions that occur later are not
                // caught here.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
        #endregion
    }
}
