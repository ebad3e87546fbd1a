/*
 * Supplies a reader list with two fixed entries, built in the constructor as an observable
 * collection so that a bound view sees later adds or removals.
 */
using System.Collections.ObjectModel;

namespace sApp.Model
{
    public class ReaderListViewModel
    {
        public ObservableCollection<BarcodeSannerApp.Model.MenuItemModel> ReaderList { get; set; }
        public ReaderListViewModel()
        {
            ReaderList = new ObservableCollection<BarcodeSannerApp.Model.MenuItemModel>();
            ReaderList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "RFID-1279900076545454" });
            ReaderList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "RFID-97900064456656453" });
        }
    }
}
