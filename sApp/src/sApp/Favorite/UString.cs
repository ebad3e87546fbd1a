using System.Globalization;

namespace sApp.Favorite
{
    /// <summary>
    /// String helpers: numbers written the Vietnamese way (1.234.567,5) and left/right cuts.
    /// </summary>
    public static class UString
    {
        private static readonly CultureInfo VN = new CultureInfo("vi-VN");

        /// <summary>
        /// Writes the number in s with Vietnamese grouping, keeping its own decimals. Text that is
        /// no number comes back as it is.
        /// </summary>
        public static string ConvertToVNNumber(this string s)
        {
            return TryParse(s, out var number) ? number.ToString("#,##0.##########", VN) : s;
        }

        /// <summary>
        /// Writes the number in s with Vietnamese grouping and the given number of decimals.
        /// </summary>
        public static string ConvertToVNNumber(this string s, int decimals)
        {
            return TryParse(s, out var number) ? number.ToString("N" + decimals, VN) : s;
        }

        private static bool TryParse(string s, out decimal number)
        {
            return decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out number)
                || decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// The first n characters of s (all of s when it is shorter).
        /// </summary>
        public static string Left(this string s, int n)
        {
            return s == null || s.Length <= n ? s : s.Substring(0, n);
        }

        /// <summary>
        /// The last n characters of s (all of s when it is shorter).
        /// </summary>
        public static string Right(this string s, int n)
        {
            return s == null || s.Length <= n ? s : s.Substring(s.Length - n);
        }

        /// <summary>
        /// Pads a one-digit number with the given leading digit, as in 09:05:03 for AddZeroBefore(0).
        /// </summary>
        public static string AddZeroBefore(this string s, int digit = 0)
        {
            return s != null && s.Length < 2 ? digit + s : s;
        }
    }
}
