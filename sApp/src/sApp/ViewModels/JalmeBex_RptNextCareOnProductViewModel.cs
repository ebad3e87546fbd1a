/*
 * Builds a report of tags whose next maintenance falls in a chosen date window, and adds
 * maintenance-phase details to each kept tag. A tag's place in the window is set by its last
 * maintenance date, or its input date when it has none, plus MaintainCircle days.
 * LoadMaintainDataCommand reads all tags and all maintenance phases, filters the tags against
 * FromDate and ToDate, and fills LastMaintainDateEx and, for never-maintained tags,
 * LastMaintainPhaseName from the matching phases. FromDate and ToDate start as the current
 * calendar month and are normalised to whole days when set. The load is guarded by IsBusy, and
 * CloseCommand pops the page.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_RptNextCareOnProductViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_RptNextCareOnProductViewModel : ViewModelBase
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

        public JalmeBex_RptNextCareOnProductViewModel()
        {
            previousExplodeIndex = -1;
            // First day of the current month at midnight, matching the FromDate setter.
            _fromDate = DateTime.Now.Date.AddDays(-DateTime.Now.Day + 1);
            // Last day of the month at 23:59:59; e.g. on the 17th of a 31-day month, 31 - 17 = 14
            // days ahead gives the 31st.
            _toDate = DateTime.Now.Date.AddDays(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) - DateTime.Now.Day).AddHours(23).AddMinutes(59).AddSeconds(59);
            // Starts empty so the bound list has a source before the first load.
            Tags = new ObservableCollection<JalmeBex_T_Tag>();

            _toastService = DependencyService.Get<IToastService>();
        }

        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        /// <summary>
        /// Like the other store properties, each read looks the service up again and falls back to
        /// a new store when the lookup yields null.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_MaintainPhase> DataStoreMaintainPhase => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaintainPhase>>() ?? new JalmeBex_MaintainPhaseDataStore();

        /// <summary>
        /// Builds the colour list on the first call and returns the same cached list afterwards.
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
                    // Truncation runs after SetProperty has accepted the value; e.g. the 10th at
                    // 14:30 is kept as the 10th at 00:00.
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
                    // Any time of day becomes 23:59:59, so tags due at any hour of the last day
                    // still pass the <= ToDate test.
                    _toDate = _toDate.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    RaisePropertyChanged(nameof(ToDate));
                }
            }
        }

        public ICommand LoadMaintainDataCommand
        {
            get
            {
                // A new Command is built on each read; the async lambda lets Execute return before
                // loading ends.
                return new Command(async e =>
                {
                    // A second run during a load returns at once, so two loads never fill Tags
                    // together.
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        PageTitle = JalmeBexAppUserInfo.CurStore.Name;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var h_height_factor = 0.625;

                        // E.g. 2400 px at density 3 is 800 device-independent units, times 0.625
                        // gives 500.
                        ChartHeighOnDevice = (mainDisplayInfo.Height / density) * h_height_factor;

                        var maitainitems = await DataStoreTag.GetItemsAsync();
                        // Both lists are read in full before filtering; the loop matches tags to
                        // phases in memory.
                        var maintainphases = await DataStoreMaintainPhase.GetItemsAsync();

                        // A new collection, rather than a cleared one, raises the Tags change so
                        // the view rebinds.
                        Tags = new ObservableCollection<JalmeBex_T_Tag>();

                        foreach (var iitem in maitainitems)
                        {
                            if (iitem.LastMaintainDate != null)
                            {
                                // E.g. last maintained on the 5th with MaintainCircle 30 keeps the
                                // tag only if the 5th + 30 days lies within FromDate..ToDate
                                // inclusive.
                                if (iitem.LastMaintainDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) >= FromDate &&
                                    iitem.LastMaintainDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) <= ToDate)
                                {
                                    // The Any check ensures FirstOrDefault below finds a phase;
                                    // without a match the tag is still added and
                                    // LastMaintainDateEx is left as it was.
                                    if (maintainphases.Any(s => s.Id == iitem.IdLastMaintainPhase))
                                    {
                                        // Among phases with this Id, the one with the lowest
                                        // PhaseOrder is taken.
                                        var nextmaintainphase = maintainphases.Where(s => s.Id == iitem.IdLastMaintainPhase)
                                           .OrderBy(s => s.PhaseOrder).FirstOrDefault();

                                        // The shown date adds the phase's NextMaintainDays, while
                                        // the range test above uses MaintainCircle; e.g. circle 30
                                        // and NextMaintainDays 45 shows the 5th + 45 days. The
                                        // format has no time part.
                                        iitem.LastMaintainDateEx = iitem.LastMaintainDate?.AddDays(double.Parse(nextmaintainphase.NextMaintainDays.ToString())).ToString("dd-MM-yyyy");
                                    }

                                    Tags.Add(iitem);
                                }
                            }
                            else if (iitem.InputDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) >= FromDate &&
                                    iitem.InputDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())) <= ToDate)
                            {
                                // Never-maintained tags are matched to phases by product rather
                                // than by phase Id; the earliest phase by PhaseOrder supplies the
                                // name.
                                if (maintainphases.Any(s => s.IdProduct == iitem.IdProduct))
                                {
                                    iitem.LastMaintainPhaseName = maintainphases.Where(s => s.IdProduct == iitem.IdProduct)
                                       .OrderBy(s => s.PhaseOrder).FirstOrDefault().Name;

                                    // Unlike the branch above, this date uses MaintainCircle, the
                                    // same offset as the range test.
                                    iitem.LastMaintainDateEx = iitem.InputDate?.AddDays(double.Parse(iitem.MaintainCircle.ToString())).ToString("dd-MM-yyyy");
                                }

                                // The tag is added whether or not a phase matched its product.
                                Tags.Add(iitem);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The error is dropped without any message; Tags keeps whatever was added
                        // before the failure.
                        IsBusy = false;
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
