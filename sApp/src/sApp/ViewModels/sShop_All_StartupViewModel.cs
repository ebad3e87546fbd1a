/*
 * Offers the startup choice between the client and shop flows: each command stores the chosen role
 * under the SecureStorage key sShopCurRole and then pushes the matching login page.
 */
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace sApp.ViewModels
{
    public class sShop_All_StartupViewModel : ViewModelBase
    {
        public sShop_All_StartupViewModel()
        {
            
        }

        public ICommand GotoClientCommand => new Command(async (e) =>
        {
            try
            {
                // The role is stored before navigating, so if SecureStorage throws, the exception
                // is caught and the login page is not shown; GotoShopCommand below follows the
                // same order.
                await SecureStorage.SetAsync("sShopCurRole", "Client");
                await App.Current.MainPage.Navigation.PushAsync(new sShop_Client_LoginView());
            }
            catch (Exception ex)
            {

            }
        });
        public ICommand GotoShopCommand => new Command(async (e) =>
        {
            try
            {
                await SecureStorage.SetAsync("sShopCurRole", "Shop");
                await App.Current.MainPage.Navigation.PushAsync(new sShop_LoginView());
            }
            catch (Exception ex)
            {

            }
        });



    }

    
}
