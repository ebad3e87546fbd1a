/*
 * Handles the startup choice between the client and store sides: each command stores the chosen
 * role, "Client" or "Store", under the secure storage key "JalmeBexCurRole", then pushes the
 * matching login page. The role is saved before navigating, and a failure in either step is
 * swallowed, so the user stays on the startup page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.WindowsAzure.Storage.Shared.Protocol;
using elviZo.Views;

namespace elviZo.ViewModels
{
    public class JalmeBex_StartupViewModel : ViewModelBase
    {
        public JalmeBex_StartupViewModel()
        {
        }
        public ICommand GotoClientCommand { get { return new Command(async (e) =>
        {
            try
            {
                await SecureStorage.SetAsync("JalmeBexCurRole", "Client");
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_LoginView());
            }
            catch (Exception) { }
        }); } }
        public ICommand GotoStoreCommand { get { return new Command(async (e) =>
        {
            try
            {
                await SecureStorage.SetAsync("JalmeBexCurRole", "Store");
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_LoginView());
            }
            catch (Exception) { }
        }); } }
    }
}
