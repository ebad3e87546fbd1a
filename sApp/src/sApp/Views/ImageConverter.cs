using System;
using System.Globalization;
using Xamarin.Forms;

namespace sApp.Views
{
    /// <summary>
    /// Turns an image's address or file name into the image to show.
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? null : (ImageSource)(string)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
