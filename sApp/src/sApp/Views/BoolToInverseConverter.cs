using System;
using System.Globalization;
using Xamarin.Forms;

namespace sApp.Views
{
    /// <summary>
    /// Shows what is hidden and hides what is shown: true becomes false and false becomes true.
    /// </summary>
    public class BoolToInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
