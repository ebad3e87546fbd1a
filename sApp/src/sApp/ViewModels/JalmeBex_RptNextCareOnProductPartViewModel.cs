/*
 * Builds a report of tags whose next maintenance falls in a chosen date window, for display in a
 * bound list. Each tag's due date is its last maintenance date plus MaintainCircle days, or its
 * input date plus MaintainCircle days when it has never been maintained. LoadMaintainDataCommand
 * reads all tags from the tag store, keeps those due between FromDate and ToDate, and writes each
 * due date as text into LastMaintainDateEx. FromDate and ToDate start as the current calendar
 * month and are normalised to whole days when set. The load is guarded by IsBusy, and CloseCommand
 * pops the page.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_RptNextCareOnProductPartViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_RptNextCareOnProductPartViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;

        private string _pageTitle;
        private List<Color> colors;
        private int previousExplodeIndex;
        private int explodeIndex;

        private double? _chartheightondevice;

        private ObservableCollection<JalmeBex_T_InStock> _erroronproductkinds;
        private DateTime _fromDate;
        private DateTime _toDate;
        private ObservableCollection<JalmeBex_T_Tag> _tags;
        private ObservableCollection<JalmeBex_T_ProductPartReplace> _productpartreplaceitems;

        public JalmeBex_RptNextCareOnProductPartViewModel()
        {
            previousExplodeIndex = -1;
            // Moves today back to day 1 of the month, at midnight; e.g. on the
            // 17th, AddDays(-16) gives the 1st.
            _fromDate = DateTime.Today.AddDays(-DateTime.Today.Day + 1);
            // Moves today forward to the month's last day; e.g. on 17 April, 30 - 17 = 13 days
            // ahead gives the 30th, at 23:59:59.
            _toDate = DateTime.Today.AddDays(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month) - DateTime.Today.Day).Add(new TimeSpan(23, 59, 59));
            // Starts with an empty collection so the bound list has a source before the load
            // command first runs.
            Tags = new ObservableCollection<JalmeBex_T_Tag>();

            // Resolved once here; the load command's catch uses it to show error text.
            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// Each read asks DependencyService again and builds a new store when the lookup yields
        /// null, so nothing is cached between reads.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace> DataStoreProductPartReplace => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace>>() ?? new JalmeBex_ProductPartReplaceDataStore();

        /// <summary>
        /// Builds the colour list on the first call and returns that same cached list on later
        /// calls.
        /// </summary>
        List<Color> GetPieColors()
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
                Color.FromRgba(27, 129, 186, 255),
            };
            }
            return colors;
        }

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

        public ObservableCollection<JalmeBex_T_Tag> Tags
        {
            get => _tags;
            set
            {
                if (SetProperty(ref _tags, value))
                {
                    RaisePropertyChanged(nameof(Tags));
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
                    // Truncation runs after SetProperty has accepted the value, so the
                    // notification reports the truncated date; e.g. the 10th at 14:30 is kept as
                    // the 10th at 00:00.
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
                    // Any time of day becomes 23:59:59 of that day, so tags due at any hour on the
                    // last day still pass the <= ToDate test.
                    _toDate = _toDate.Date.Add(new TimeSpan(23, 59, 59));
                    RaisePropertyChanged(nameof(ToDate));
                }
            }
        }

        public ICommand LoadMaintainDataCommand
        {
            get
            {
                // A new Command is created on each read; the async lambda means Execute returns
                // before the data has loaded.
                return new Command(async e =>
                {
                    // A second run while one is in progress returns at once, so two loads never
                    // fill Tags at the same time.
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        // Throws when no current store is set; the catch below shows the error and
                        // the list keeps its previous content.
                        PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var h_height_factor = 0.625;

                        // Pixel height over density gives device-independent units; e.g. 2400 px
                        // at density 3 is 800, times 0.625 gives 500.
                        ChartHeighOnDevice = (mainDisplayInfo.Height / density) * h_height_factor;

                        var taginventory = await DataStoreTag.GetItemsAsync();

                        // Assigning a new collection, rather than clearing the old one, raises the
                        // Tags change so the view binds to the fresh list.
                        Tags = new ObservableCollection<JalmeBex_T_Tag>();

                        foreach (var iitem in taginventory)
                        {
                            // A recorded maintenance date takes priority; the input date is used
                            // only for tags with no LastMaintainDate.
                            if (iitem.LastMaintainDate != null)
                            {
                                // E.g. last maintained on the 5th at 10:00 with MaintainCircle 30
                                // gives a due time 30 days later at 10:00, kept only if it lies
                                // within FromDate..ToDate inclusive.
                                if (iitem.LastMaintainDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) >= FromDate &&
                                    iitem.LastMaintainDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) <= ToDate)
                                {
                                    iitem.LastMaintainDateEx = iitem.LastMaintainDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())).ToString("dd-MM-yyyy HH:mm:ss");

                                    Tags.Add(iitem);
                                }
                            }
                            else if (iitem.InputDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) >= FromDate &&
                                    iitem.InputDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) <= ToDate)
                            {
                                iitem.LastMaintainDateEx = iitem.InputDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())).ToString("dd-MM-yyyy HH:mm:ss");

                                Tags.Add(iitem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is shown, and only the tags added before the failure stay in
                        // the list.
                        IsBusy = false;
                        _toastService.LongAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // Not awaited; any exception thrown by the call itself is ignored and the
                        // page stays open.
                        App.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
