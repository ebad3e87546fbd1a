/*
 * Builds fixed in-memory menus for binding. HomeMenuViewModel fills seven entries, and
 * ImageMenuModel pairs a label with an image name for other lists, such as the settings menu.
 */
using System.Collections.ObjectModel;

namespace sApp.Model
{
    public class HomeMenuViewModel
    {
        public ObservableCollection<BarcodeSannerApp.Model.MenuItemModel> MenuList { get; set; }
        public HomeMenuViewModel()
        {
            // The constructor creates and fills the collection, so the list is never null after
            // construction and its entries keep the order they were added in.
            MenuList = new ObservableCollection<BarcodeSannerApp.Model.MenuItemModel>();
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "Rapid Read" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "Inventory" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "Locate Tag" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "Settings" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "Access Control" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "Pre Filters" });
            MenuList.Add(new BarcodeSannerApp.Model.MenuItemModel { Name = "About" });
        }
    }

    public class ImageMenuModel
    {
        public string Name { get; set; }
        public string ImageName { get; set; }
    }
}
