using System;
using System.Globalization;
using Xamarin.Forms;

namespace sApp.Views
{
    /// <summary>
    /// Gives the app style named by the parameter (an icon label style), or none when the app has no such style.
    /// </summary>
    public class IconLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter is string key && Application.Current.Resources.TryGetValue(key, out object style) ? style : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
