/*
 * Supplies a tag list of four fixed ID strings, wrapped as MenuItemModel entries in an observable
 * collection that the constructor builds.
 */
using System.Collections.ObjectModel;

namespace sApp.Model
{
    public class TagDataViewModel
    {
        public ObservableCollection<BarcodeSannerApp.Model.MenuItemModel> MenuList { get; set; }
        public TagDataViewModel()
        {
            // The IDs are stored as each entry's Name, although the property is called MenuList.
            MenuList = new ObservableCollection<BarcodeSannerApp.Model.MenuItemModel>();
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "1279900076545454" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "97900064456656453" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "00024442323232467" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "66622223323323233" });
        }
    }
}
