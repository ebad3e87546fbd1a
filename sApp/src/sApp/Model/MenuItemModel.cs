namespace BarcodeSannerApp.Model
{
    /// <summary>
    /// One named entry of the RFID menus and reader lists.
    /// </summary>
    public class MenuItemModel
    {
        public string Name { get; set; }
    }
}
