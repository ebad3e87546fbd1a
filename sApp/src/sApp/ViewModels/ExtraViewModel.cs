/*
 * Drives navigation from an extra page: two commands push EVDictView or VEDictView onto the main
 * page's navigation stack, and one pops the current page.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace sApp.ViewModels
{
    public class ExtraViewModel : ViewModelBase
    {
        public ExtraViewModel()
        {
        }

        public ICommand Navigate2EVDictCommand => new Command(async e =>
        {
            try
            {
                // EVDictView is named through the elviZo.Views namespace, while the next command
                // uses Views. Exceptions from either push are caught and dropped.
                await Application.Current.MainPage.Navigation.PushAsync(new elviZo.Views.EVDictView());
            }
            catch (Exception ex)
            {
            }
        });
        public ICommand Navigate2VEDictCommand => new Command(async e =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.VEDictView());
            }
            catch (Exception ex)
            {
            }
        });
        public ICommand LogoutCommand => new Command(e =>
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
    }
}
