/*
 * Builds the settings menu as eleven ImageMenuModel entries, each a caption and an image name,
 * held in an observable collection that the constructor creates.
 */
using System.Collections.ObjectModel;

namespace sApp.Model
{
    public class SettingsVewModel
    {
        public ObservableCollection<ImageMenuModel> SettingList { get; set; }
        public SettingsVewModel()
        {
            // A bound list shows the entries in insertion order, so adding or moving a line here
            // reorders the menu.
            SettingList = new ObservableCollection<ImageMenuModel>();
            // Each ImageName is a bare string with no check here, so a name is tied to an image
            // only by whatever code consumes it.
            SettingList.Add(new ImageMenuModel { Name = "Reader List", ImageName = "title_rdl" });
            SettingList.Add(new ImageMenuModel { Name = "Application", ImageName = "title_sett" });
            SettingList.Add(new ImageMenuModel { Name = "Antenna", ImageName = "title_antn" });
            SettingList.Add(new ImageMenuModel { Name = "Singulation Control", ImageName = "title_singl" });
            SettingList.Add(new ImageMenuModel { Name = "Start/Stop Triggers", ImageName = "title_strstp" });
            SettingList.Add(new ImageMenuModel { Name = "Tag Reporting", ImageName = "title_tags" });
            SettingList.Add(new ImageMenuModel { Name = "Regulatory", ImageName = "title_reg" });
            SettingList.Add(new ImageMenuModel { Name = "Battery", ImageName = "title_batt" });
            SettingList.Add(new ImageMenuModel { Name = "Beeper", ImageName = "title_beep" });
            SettingList.Add(new ImageMenuModel { Name = "Power Optimization", ImageName = "title_pwr_on" });
            SettingList.Add(new ImageMenuModel { Name = "Save Configuration", ImageName = "title_save" });
        }
    }
}
