// Stand-in for Acr.UserDialogs.UserDialogs (Acr.UserDialogs): an alert is sent as the alert message that
// Xamarin.Forms' Page.DisplayAlert sends, from the application's main page, so the device shows both alike.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new PageDialogs();

        class PageDialogs : IUserDialogs
        {
            public void Alert(string message, string title = null, string okText = null)
            {
                var page = Application.Current?.MainPage;
                if (page != null)
                    MessagingCenter.Send(page, Page.AlertSignalName, new AlertArguments(title, message, null, okText ?? "OK"));
            }
        }
    }
}
