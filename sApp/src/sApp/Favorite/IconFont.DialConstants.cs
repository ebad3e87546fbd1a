/*
 * Holds single-character strings that the pages set as the text of icon labels and buttons.
 */
namespace sApp.Favorite
{
    public class IconFont
    {
        public const string Dial = "\uf159";
        public const string Dial2 = "\uf226";
        public const string Dial3 = "\uf0da";
        public const string Dial4 = "\uf1cd";
        public const string GlobeWeb = "\uf178";
        public const string ReceiptText = "\uf275";
        public const string Router = "\uf43f";
        public const string UserHeadset = "\uf508";
        public const string VialCircleCheck = "\uf495";
        public const string CheckAll = "\uf558";

        /// <summary>
        /// The purchase order list page shows this as the text of its floating add button.
        /// </summary>
        public const string PenPlus = "\uf7d9";

    }
}
