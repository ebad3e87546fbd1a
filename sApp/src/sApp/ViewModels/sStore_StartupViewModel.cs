/*
 * Lets the user pick a role at startup: each command saves the role in secure storage and then
 * pushes that role's login page.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_StartupViewModel))]

namespace sApp.ViewModels
{
    public class sStore_StartupViewModel : ViewModelBase
    {
        public sStore_StartupViewModel()
        {
        }

        #region Functions
        public System.Windows.Input.ICommand GotoClientCommand => new Xamarin.Forms.Command<object>(async (e) =>
        {
            try{
                // The role is written before the push, so it is already stored when the login page
                // opens; if the write throws, the empty catch skips the navigation.
                await SecureStorage.SetAsync("sStoreCurRole", "Client");
                await Application.Current.MainPage.Navigation.PushAsync(new Views.sStore_Client_LoginView());
            }
            catch (Exception){}
        });
        public System.Windows.Input.ICommand GotoStoreCommand => new Xamarin.Forms.Command<object>(async (e) =>
        {
             try{
                await SecureStorage.SetAsync("sStoreCurRole", "Store");
                await Application.Current.MainPage.Navigation.PushAsync(new Views.sStore_LoginView());
            }
            catch (Exception){}
        });
        #endregion
    }
}
