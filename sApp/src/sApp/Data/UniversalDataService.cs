using System.Threading.Tasks;
using Xamarin.Forms;

namespace sApp.Data
{
    /// <summary>
    /// Asks the user on the current page.
    /// </summary>
    public static class UniversalDataService
    {
        /// <summary>
        /// Shows a yes/no alert; true when the user taps accept.
        /// </summary>
        public static Task<bool> ShowAlertAsync(string title, string message, string accept, string cancel)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }
    }
}
