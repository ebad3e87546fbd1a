// Stand-in for FFImageLoading.Forms.ImageSourceConverter (FFImageLoading.Forms): turns a file name or URI into an
// image source, as Xamarin.Forms' own converter does.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
        }
    }
}
