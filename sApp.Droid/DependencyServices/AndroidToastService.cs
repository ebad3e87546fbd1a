using Android.App;
using Android.Widget;
using sApp.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.Droid.DependencyServices.AndroidToastService))]
namespace sApp.Droid.DependencyServices
{
    /// <summary>
    /// Shows the app's notices with Android's Toast, over whatever page is open.
    /// </summary>
    public class AndroidToastService : IToastService
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }
    }
}
