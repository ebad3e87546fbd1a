/*
 * Collects icon glyphs as string constants. Each value is a single character, written as one or
 * two UTF-16 code units, that an icon font draws as a picture when a label or button using that
 * font shows it. Views assign these strings as text, as the sample-print layout does with
 * ArrowLeft on its back button and PlusBox in a binding. The class holds no state and does no
 * work. The grouping comments mark which font family each block is meant for, but the string
 * carries no font of its own, so the displaying control's style decides which glyph appears.
 */
namespace sApp.Favorite
{
    /// <summary>
    /// Values are const, so the C# compiler copies them into every assembly that reads them;
    /// changing one here needs those callers rebuilt before they pick it up. A code point can
    /// appear under more than one name, as Users and UsersSolid do, so a string cannot be mapped
    /// back to a single constant.
    /// </summary>
    public class IconFont
    {
        public const string Home = "\uf015";
        public const string Add = "\uf067";
        public const string Send = "\uf1d8";
        public const string Gift = "\uf06b";
        public const string Users = "\uf0c0";
        public const string Star = "\uf005";
        public const string Gear = "\uf013";
        public const string Sign_In = "\uf090";
        public const string Reorder = "\uf0c9";
        public const string Handshake = "\uf2b5";
        public const string Book = "\uf0a7";
        public const string AmountHigh = "\uf3dd";
        public const string CarAlt = "\uf5e4";
        public const string MailBulk = "\uf674";
        public const string HistoryAlt = "\uf2d2";
        public const string CreditCard = "\uf09d";
        public const string Award = "\uf559";
        public const string Birthday = "\uf1fd";
        public const string Wallet = "\uf0d6";
        public const string LevelUpRegular = "\uf3bf";
        public const string Heart = "\uf004";
        public const string LevelUpBold = "\uf574";
        public const string ShoppingCart = "\uf07a";
        public const string ShoppingBasket = "\uf291";
        public const string Invoice = "\uf15c";
        public const string CreditCardWithBorder = "\uf570";

        // Icon material 
        public const string MaterialAccountBalance = "\uf34d";
        public const string Cash = "\uf57d";
        public const string ActionBarEllipsis = "\u2807";
        public const string Refresh = "\uef2c";
        public const string Cart = "\uf7a0";
        public const string Barcode = "\uf64e";
        public const string ClearFilter = "\uf703";
        public const string Cake = "\uf649";
        public const string Coffee = "\uf695";
        public const string Delete = "";
        public const string Plus = "\ue145";
        public const string Location = "\ue1b8";
        public const string AlarmOff = "\ue855";
        public const string AlarmOn = "\ue857";
        public const string AccessTime = "\ue8b5";
        public const string MediaPause = "\ue034";
        public const string MediaPlay = "\ue037";
        public const string Minus = "\ue15b";
        public const string Search = "\ue8b6";
        public const string ArrowDown = "\ue316";
        public const string Microphone = "\ue029";
        public const string HardwareKeyboard = "\ue316";
        public const string CarRepair = "\uef3c";
        public const string Car = "\ue531";
        public const string ImageIcon = "\ue251";
        public const string PhotoCamera = "\ue412";
        public const string Close = "\ue00b";
        public const string ArrowRight = "\ue315";
        public const string ImageStack = "\uef7a";
        public const string FridgeInventory = "\uf7ef";
        public const string ArrowDifference = "\ufa0f";
        public const string ArrowLeft = "\ue314";
        public const string Flag2 = "\uf7ec";

        // Icon awesome
        public const string CaretSquareDown = "\uf150";
        public const string ExclaimTriangle = "\uf071";
        public const string UsersSolid = "\uf0c0";
        public const string Bars = "\uf0c9";
        public const string Key = "\uf084";
        public const string CalendarAlt = "\uf073";
        public const string ChevronRight = "\uf054";
        public const string ChevronDown = "\uf078";
        public const string ShoppingBag = "\uf290";
        public const string CaretSquareUp = "\uf151";
        /// <summary>
        /// Written as a UTF-16 surrogate pair, so this string has Length 2 though it renders as one
        /// character; code that indexes or counts characters must keep the two units together.
        /// </summary>
        public const string Walkie = "\udb80\udd08";
        public const string Truck = "\uf0d1";
        public const string BarcodeAlt = "\uf463";
        public const string Calendar = "\uf133";

        // Icon Font Awesome 5 free solid
        public const string Backspace = "\uf55a";
        public const string HandHolding = "\uf4bd";
        public const string MapMarkerAlt = "\uf3c5";
        public const string FlagRegular = "\uf007";
        public const string Comment = "\uf4af";
        /// <summary>
        /// Hex digits in a C# escape are case-insensitive, so the uppercase form here is the same
        /// character as its lowercase spelling.
        /// </summary>
        public const string Lock = "\uF023";
        public const string Map = "\uf279";
        public const string Bell = "\uf0a2";
        public const string CommentDots = "\uf4ad";
        public const string Adjust = "\uf042";
        public const string Image = "\uf03e";
        public const string Eye = "\uf06e";
        public const string SlidersH = "\uf1de";
        public const string Comments = "\uf4b6";
        public const string EllipsisV = "\uf142";
        public const string Sync = "\uf021";
        public const string Calculator = "\uf1ec";
        public const string Retweet = "\uf079";
        public const string Keyboard = "\uf11c";
        public const string Units = "\uf50f";
        public const string ClipboardList = "\uf46d";
        public const string Bolt = "\uf0e7";
        public const string PlusSquare = "\uf0fe";
        /// <summary>
        /// The eight-digit escape names a code point above U+FFFF, which C# stores as a surrogate
        /// pair, so this string also has Length 2, like Walkie.
        /// </summary>
        public const string PlusBox = "\U000F0677";

        // Icon Mima
        public const string HomeDao = "\ue95f";
        public const string MaPhieu = "\ue95e";
        public const string DonHang = "\ue95d";
        public const string DrinkN = "\ue900";
    }
}
