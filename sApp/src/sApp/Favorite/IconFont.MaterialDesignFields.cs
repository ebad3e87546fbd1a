/*
 * Holds icon glyphs as strings in public static fields, so a view can show an icon by putting one
 * into a text property. The product page does this with ArrowLeft for its back button and PlusBox
 * for its add card. Some fields are written as literal characters and the others as \U escapes,
 * but every field is an ordinary string. None of the fields is readonly, so assigning one anywhere
 * changes what every later reader gets.
 */
namespace sApp.Favorite
{
    public class IconFont
    {
        /// <summary>
        /// This group is stored as literal characters in the source rather than escapes, so the
        /// file's text encoding decides which characters these strings end up holding.
        /// </summary>
        public static string Account = "ïºƒ";
        public static string Lock = "ïŠ¹";
        public static string Camera = "î¢¥";
        public static string Hom = "ï¨›";
        public static string Cross = "ï™…";
        public static string BarQRcode = "ïŽš";
        public static string EmailFile = "ïƒž";
        public static string Home = "ïŸ";
        public static string Info = "ï¢‹";
        public static string WarningOutline = "ïš";
        public static string CrossOutline = "ï™";
        public static string Pen = "ïŸŒ";
        public static string Pencil = "ïŸˆ";
        public static string PageEdit = "ïœž";
        public static string Paper = "ï ž";
        public static string PageEdit2 = "ï˜€";
        public static string Paper2 = "ï˜‚";
        public static string Add = "ïªœ";
        public static string Danh_Sach = "îž«";
        /// <summary>
        /// A \U escape above U+FFFF becomes a UTF-16 surrogate pair, so each of these strings has
        /// Length 2, not 1. C# accepts Unicode letters in identifiers, which is why a name like
        /// Tra_Cứu compiles.
        /// </summary>
        public static string Tra_Cứu = "\U000f192f";
        public static string TraHang_Status = "\U000f1ab1";
        public static string jalmeBex = "\U000f1788";
        public static string CheckCircle = "\U000f05e0";
        public static string DeleteCircle = "\U000f05e8";
        public static string Cancel = "\U000f073a";
        /// <summary>
        /// The product page reads this once while building its header button, so the value held at
        /// that moment is what the button shows.
        /// </summary>
        public static string ArrowLeft = "\U000f0735";
        /// <summary>
        /// The product page passes this value as a binding source; the string is taken when the
        /// binding is created, so a later reassignment here does not reach that label.
        /// </summary>
        public static string PlusBox = "\U000f0734";
        public static string Printer = "\U000f0450";
        public static string PlusCircle = "\U000f0415";
        public static string ImageMultiple = "\U000f162b";
        public static string Truck = "\U000f041b";
        public static string Warning = "\U000f071f";
        public static string Warning1 = "\U000f05d6";
        public static string SdCard = "\U000f0380";
        public static string Equalizer = "\U000f0ea2";
        public static string ContentSave = "\U000f0193";
        public static string Book = "\U000f00ba";
        public static string RadioboxChecked = "\U000f0132";
        //database
        public static string SqliteDb= "\U000f192e";
        public static string FileDownload = "\U000f024d";
        public static string FilterRemove = "\U000f0272";
        public static string HandPointingUp = "\U000f0575";
        public static string HandPointingDown = "\U000f0573";
        public static string Outbuilding = "\U000f008d";
        public static string FireTruck = "\U000f08ab";
        public static string Equal = "\U000f1220";
        public static string ArrowLeftRight = "\U000f0ba5";
        public static string Delete = "\U000f0a7a";
        public static string InformationVariant = "\U000f064b";
        /// <summary>
        /// Hex digits in a \U escape are case-insensitive, so this string is equal to PlusCircle.
        /// </summary>
        public static string PlusCircleOutline = "\U000F0415";
        public static string LockOpen = "\U000f0340";
        public static string MapMarker = "\U000f0ece";
        public static string MapMarkerMultiple = "\U000f1277";
        public static string Harddisk = "\U000f064f";
        public static string Key = "\U000f0306";
        public static string KeyVariant = "\U000f0307";
        public static string Bookmark = "\U000f00c0";
        public static string BookmarkMuiltiple = "\U000f1681";
        public static string LadingPaper = "\U000f024a";
        public static string Book2 = "\U000f00bf";
        public static string Library = "\U000f0335";
        public static string Phone =  "\U000f03f1";
        public static string EmailOutline =  "\U000f0301"; 
        public static string EarthArrowDown =  "\U000f1686"; 
        public static string Backup =  "\U000f006f"; 
        public static string Tablet =  "\U000f04f9"; 
        public static string WebCheck =  "\U000f0789"; 
        public static string HomeClock =  "\U000f0824"; 
        public static string HomeMap =  "\U000f0823"; 
        public static string Folder =  "\U000f024b"; 
        public static string Tune =  "\U000f0362"; 
        public static string BarcodeScan =  "\U000f0237"; 
        public static string SettingsStar =  "\U000F065A";
        public static string Email = "\U000F0AED";
    }
}
