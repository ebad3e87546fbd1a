using System;
using System.Globalization;
using Xamarin.Forms;

namespace sApp.Views
{
    /// <summary>
    /// Colours an attendance status in sTime_Org_ClassView as its counters are: absent red, late
    /// dark goldenrod, on time green.
    /// </summary>
    public class CellStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "Vắng":
                    return Color.Red;
                case "Trễ":
                    return Color.DarkGoldenrod;
                case "Đúng giờ":
                    return Color.Green;
                default:
                    return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
