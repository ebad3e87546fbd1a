using System;
using System.Globalization;
using sApp.Favorite;
using Xamarin.Forms;

namespace sApp.CustomRenderer
{
    /// <summary>
    /// Converters shared by the pages through {x:Static}.
    /// </summary>
    public static class GlobalConverter
    {
        /// <summary>
        /// An amount of money shown with Vietnamese grouping, and read back from what is typed.
        /// </summary>
        public static readonly IValueConverter MoneyConverterKey = new MoneyConverter();

        private class MoneyConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value == null ? "" : System.Convert.ToString(value, CultureInfo.CurrentCulture).ConvertToVNNumber(0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                double amount;
                return double.TryParse(value as string, NumberStyles.Number, new CultureInfo("vi-VN"), out amount) ? amount : (object)null;
            }
        }
    }
}
