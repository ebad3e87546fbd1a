/*
 * Loads error-fix records from the data store and keeps those whose CollectDate lies between
 * FromDate and ToDate. It groups them by customer code and name and sums their quantities into
 * chart items, largest first. Both dates are whole-day bounds: FromDate at midnight and ToDate at
 * the last second of its day, so both ends are inclusive. Setting ExplodeIndex pulls the
 * previously exploded slice back and highlights the new slice's legend. The view model is also
 * registered with DependencyService.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using sApp.Azures;
using sApp.Models;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_StaErrorOnCustomerViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Faults per customer in a date range, as a pie chart (the customer twin of
    /// JalmeBex_StaErrorOnProductKindViewModel).
    /// </summary>
    public class JalmeBex_StaErrorOnCustomerViewModel : ViewModelBase
    {
        /// <summary>
        /// Built on first use by GetPieColors and then reused.
        /// </summary>
        List<Color> colors;
        int previousExplodeIndex;

        int explodeIndex;

        private ObservableCollection<JalmeBex_T_InStock> _erroroncustomers;

        private DateTime _fromDate;
        private DateTime _toDate;

        public JalmeBex_StaErrorOnCustomerViewModel()
        {
            // -1 means no slice is exploded yet, so the first ExplodeIndex change has nothing to
            // reset.
            previousExplodeIndex = -1;

            // From the first to the last day of the current month.
            _fromDate = DateTime.Today.AddDays(-DateTime.Today.Day + 1);
            // One month after the first day, minus one second, is 23:59:59 on the month's last
            // day; in a 30-day month that is day 30.
            _toDate = _fromDate.AddMonths(1).AddSeconds(-1);

            ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();
        }
        /// <summary>
        /// Uses the store registered with DependencyService when there is one, else a new
        /// JalmeBex_ErrorFixDataStore on each read of this property.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        /// <summary>
        /// Eight fixed colours; ExplodeIndex picks one by its index modulo the count.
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
                this.explodeIndex = value;
                // The previous slice is reset only while it is still inside the current list, so
                // after a reload with fewer items it is skipped.
                if (this.previousExplodeIndex != -1 && ErrorOnCustomers != null && ErrorOnCustomers.Count > this.previousExplodeIndex)
                {
                    this.ErrorOnCustomers[this.previousExplodeIndex].IsExploded = false;
                    this.ErrorOnCustomers[this.previousExplodeIndex].LegendBackgroundColor = Color.Transparent;
                }
                if (this.explodeIndex != -1 && ErrorOnCustomers != null && ErrorOnCustomers.Count > this.explodeIndex)
                {
                    this.ErrorOnCustomers[this.explodeIndex].IsExploded = true;
                    var pieColors = this.GetPieColors();
                    // The legend takes the slice's palette colour at 40% alpha; index 10 with 8
                    // colours uses the colour at index 2.
                    this.ErrorOnCustomers[this.explodeIndex].LegendBackgroundColor = pieColors[this.explodeIndex % pieColors.Count].MultiplyAlpha(0.4);
                }
                // Stored even when out of range or -1, so the next change knows which slice to
                // reset.
                this.previousExplodeIndex = this.explodeIndex;
            }
        }
        public ObservableCollection<JalmeBex_T_InStock> ErrorOnCustomers
        {
            get => _erroroncustomers;
            set
            {
                if (SetProperty(ref _erroroncustomers, value))
                {
                    RaisePropertyChanged(nameof(ErrorOnCustomers));
                }
            }
        }
        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                // The time of day is dropped, so the range starts at midnight.
                if (SetProperty(ref _fromDate, value.Date))
                {
                    RaisePropertyChanged(nameof(FromDate));
                }
            }
        }
        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                // Any time on the chosen day becomes 23:59:59 of that day, so fixes collected
                // later that day still pass the <= test; picking day 5 at 08:00 stores day 5 at
                // 23:59:59.
                if (SetProperty(ref _toDate, value.Date.AddDays(1).AddSeconds(-1)))
                {
                    RaisePropertyChanged(nameof(ToDate));
                }
            }
        }
        /// <summary>
        /// A new Command is built on each read of the property; IsBusy makes a second tap return
        /// while a load is still running.
        /// </summary>
        public ICommand LoadErrorOnCustomerDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // A fresh collection replaces the old one, and the items added below then raise
                // collection events on it.
                ErrorOnCustomers = new ObservableCollection<JalmeBex_T_InStock>();

                // A null result from the store counts as no records.
                var fixes = await DataStoreErrorFix.GetItemsAsync() ?? Enumerable.Empty<JalmeBex_T_ErrorFix>();
                // Fixes with equal CustomerCode and CustomerName form one group; Sum skips null
                // quantities, and GetValueOrDefault unwraps the total, so fixes of 3 and 4 for one
                // customer give one slice of 7.
                var chartdata = from s in fixes.Where(s => s.CollectDate >= FromDate && s.CollectDate <= ToDate)
                                group s by new { Code = s.CustomerCode, Name = s.CustomerName } into p
                                select new { Code = p.Key.Code, Name = p.Key.Name, Quantity = p.Sum(m => m.Quantity).GetValueOrDefault() };
                // Largest totals come first, so slice 0 and colour 0 go to the customer with the
                // most faults.
                foreach (var c in chartdata.OrderByDescending(s => s.Quantity))
                {
                    // Only the name and total reach the chart; the code only separates customers
                    // that share a name.
                    ErrorOnCustomers.Add(new JalmeBex_T_InStock(c.Name, c.Quantity));
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand CloseCommand => new Command((object e) =>
        {
            try
            {
                // Leaves the page by popping the main page's navigation stack, without awaiting
                // it.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
    }
}
