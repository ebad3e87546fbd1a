/*
 * A report view model that lists product-part replacement records for a date range and the
 * currently selected shop. The constructor sets the range to the current calendar month. The
 * FromDate and ToDate setters keep the range covering whole days.
 * LoadProductPartReplaceDataCommand sizes the chart from the screen, fetches every replacement
 * record and filters them in memory by the range and by shop. The data stores are resolved through
 * DependencyService each time they are read, and CloseCommand pops the page.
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
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_RptProductPartReplaceViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_RptProductPartReplaceViewModel : ViewModelBase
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

        private ObservableCollection<JalmeBex_T_ProductPartReplace> _productpartreplaceitems;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="JalmeBex_RptProductPartReplaceViewModel"/> class.
        /// </summary>
        public JalmeBex_RptProductPartReplaceViewModel()
        {
            previousExplodeIndex = -1;

            // The range starts at midnight on the first day of the current month, matching the
            // truncation the FromDate setter applies. Example: on the 17th at 10:30, AddDays(-16)
            // gives the 1st, and .Date makes it 00:00.
            _fromDate = DateTime.Now.AddDays(-System.DateTime.Now.Day + 1).Date;
            // The range ends at 23:59:59 on the last day of the current month, matching the
            // ToDate setter. Example: on 17 of a 30-day month, AddDays(13) gives the 30th.
            _toDate = DateTime.Now.Date.AddDays(System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month) - System.DateTime.Now.Day).Add(new TimeSpan(23, 59, 59));

            // Both lists start empty so bindings have a non-null collection before the first load.
            Tags = new ObservableCollection<JalmeBex_T_Tag>();
            ProductPartReplaceItems = new ObservableCollection<JalmeBex_T_ProductPartReplace>();

            // Resolved once per instance and kept for the life of the view model.
            _toastService = DependencyService.Get<IToastService>(); // Resolving IToastService

        }
        #endregion

        #region Dependence Injection
        /// <summary>
        /// Resolved on every read: when DependencyService yields no registered store, a new
        /// concrete store is built each time, so callers should not rely on getting the same
        /// instance twice.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix
        {
            get => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        }

        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag
        {
            get => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        }

        public JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace> DataStoreProductPartReplace
        {
            get => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace>>() ?? new JalmeBex_ProductPartReplaceDataStore();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Gets a pie colors.
        /// </summary>
        /// <returns>The pie colors.</returns>
        List<Color> GetPieColors()
        {
            // The list is built on the first call and the same instance is returned afterwards,
            // which gives 27 fully opaque colors in a fixed order.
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

        /// <summary>
        /// Stays null until LoadProductPartReplaceDataCommand runs for the first time.
        /// </summary>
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
        public ObservableCollection<JalmeBex_T_ProductPartReplace> ProductPartReplaceItems
        {
            get
            {
                return _productpartreplaceitems;
            }
            set
            {
                if (SetProperty(ref _productpartreplaceitems, value)) { RaisePropertyChanged("ProductPartReplaceItems"); }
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
                    // SetProperty stores the raw value and the time part is then stripped, so
                    // FromDate is always midnight. For example, setting 5th 14:20 stores 5th
                    // 00:00, and the notification that follows lets bindings read back the
                    // truncated value.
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
                    // The stored end is moved to 23:59:59 of the chosen day, so the filter's `<=`
                    // includes that whole day. For example, 20th 08:00 becomes 20th 23:59:59.
                    _toDate = _toDate.Date.Add(new TimeSpan(23, 59, 59));
                    RaisePropertyChanged("ToDate");
                }
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// IsBusy is checked and set before any await, so a second tap during a load returns
        /// immediately.
        /// </summary>
        public ICommand LoadProductPartReplaceDataCommand => new Command<object>(async e =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                // Height (in pixels)
                var height = mainDisplayInfo.Height;
                var density = mainDisplayInfo.Density;
                // The chart takes 5/8 of the screen height in device-independent units. For
                // example, 2400 px at density 3 gives 800 × 0.625 = 500.
                var perOfChart = 5f / 8f;

                ChartHeighOnDevice = ((height / density) * perOfChart);


                // Every record is fetched and the filtering happens on the device, so the store
                // receives neither the range nor the shop.
                var _productpartreplaceitems = await DataStoreProductPartReplace.GetItemsAsync();
                // Keeps only replacements inside [FromDate, ToDate] that belong to the shop
                // currently selected in JalmeBexAppUserInfo.CurStore; CurStore must be set before
                // this runs.
                ProductPartReplaceItems = new ObservableCollection<JalmeBex_T_ProductPartReplace>(_productpartreplaceitems.Where(s => s.ReplaceDate >= FromDate && s.ReplaceDate <= ToDate && s.IdShop == JalmeBexAppUserInfo.CurStore.Id));


            }
            catch (Exception ex)
            {
                // Errors are dropped without a message; the finally block clears IsBusy either
                // way.
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand CloseCommand => new Command<object>(e =>
        {
            try
            {
                // The pop is not awaited, so only exceptions raised while starting it reach this
                // try.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
        #endregion
    }
}
