using System;
using System.Globalization;
using Xamarin.Forms;

namespace sApp.Views
{
    /// <summary>
    /// Shows a time given in seconds since 1970 (UTC) as the phone's local date and time.
    /// </summary>
    public class EpochToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out double seconds))
                return value;
            return DateTimeOffset.FromUnixTimeMilliseconds((long)(seconds * 1000)).LocalDateTime.ToString("dd/MM/yyyy HH:mm", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
