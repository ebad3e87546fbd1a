/*
 * Fetches every student from the data store and keeps those in the class of the signed-in staff
 * member. Six counts are derived from the morning and afternoon status text. The counts,
 * ClassTeacher and the date are computed on each read rather than stored, so LoadCommand raises
 * their change notices by name after Items is replaced.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using sApp.Favorite;
using sApp.Models;
using Xamarin.Forms;

namespace sApp.ViewModels
{
    /// <summary>
    /// Attendance of the signed-in teacher's class (sTime_Org_ClassView): the class's students
    /// with their morning and afternoon status, and how many are absent, late or on time.
    /// </summary>
    public class sTime_Org_ClassViewModel : ViewModelBase
    {
        private ObservableCollection<sTime_T_Student> _items;

        /// <summary>
        /// Uses the registered store when DependencyService has one, else a new
        /// sTime_StudentDataStore on each read.
        /// </summary>
        public sTime_IDataStore<sTime_T_Student> DataStore => DependencyService.Get<sTime_IDataStore<sTime_T_Student>>() ?? new sTime_StudentDataStore();
        public sTime_Org_ClassViewModel()
        {
            this.Items = new ObservableCollection<sTime_T_Student>();
        }

        /// <summary>
        /// Read through on every access, so it follows whatever CurStaff holds at that moment.
        /// </summary>
        public sTime_V_Staff ClassTeacher => sTimeAppUserInfo.CurStaff;
        /// <summary>
        /// Two-digit day and month, then the four-digit year, from the local clock at the time of
        /// reading.
        /// </summary>
        public string CurrentDateEx => DateTime.Now.ToString("dd/MM/yyyy");

        public ObservableCollection<sTime_T_Student> Items
        {
            get { return this._items; }
            set
            {
                if (SetProperty(ref this._items, value))
                    RaisePropertyChanged("Items");
            }
        }

        /// <summary>
        /// The counts compare exact Vietnamese status strings; a null status or any other spelling
        /// counts in none of the three.
        /// </summary>
        public int TotalAbsent => Items.Count(s => s.MorningStatus == "Vắng");
        public int TotalLate => Items.Count(s => s.MorningStatus == "Trễ");
        public int TotalOnTime => Items.Count(s => s.MorningStatus == "Đúng giờ");
        public int TotalAbsent2 => Items.Count(s => s.AfternoonStatus == "Vắng");
        public int TotalLate2 => Items.Count(s => s.AfternoonStatus == "Trễ");
        public int TotalOnTime2 => Items.Count(s => s.AfternoonStatus == "Đúng giờ");

        public ICommand LoadCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // No load happens without a signed-in staff member who has a class, and none
                    // starts while another is running.
                    if (IsBusy || ClassTeacher?.IdClass == null)
                        return;
                    IsBusy = true;
                    try
                    {
                        var items = await DataStore.GetItemsAsync();
                        // Every student is fetched, and the class filter is applied on the phone.
                        this.Items = new ObservableCollection<sTime_T_Student>(items.Where(s => s.IdClass == ClassTeacher.IdClass));
                        // These eight properties have no backing field, so the view is told by
                        // name that they may have changed.
                        foreach (var name in new[] { "TotalAbsent", "TotalLate", "TotalOnTime", "TotalAbsent2", "TotalLate2", "TotalOnTime2", "ClassTeacher", "CurrentDateEx" })
                            RaisePropertyChanged(name);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
    }
}
