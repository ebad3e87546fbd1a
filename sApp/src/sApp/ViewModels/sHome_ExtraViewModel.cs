/*
 * Backs a page with an account-edit action and a logout action. It holds the sHome_UserViewModel
 * returned by DependencyService, so the edit action can set that model's title before opening the
 * registration view.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using sApp.Azures;
using sApp.Models;
using sApp.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XlsIO;
using Xamarin.Essentials;
using sApp.Mvvm.Commands;

namespace sApp.ViewModels
{
    public class sHome_ExtraViewModel : ViewModelBase
    {
        public sHome_UserViewModel VmsHome_UserViewModel { get; set; }
        public sHome_ExtraViewModel()
        {
            // DependencyService finds sHome_UserViewModel through its assembly attribute and by
            // default hands back one shared instance, so the title set below lands on that
            // instance.
            VmsHome_UserViewModel = DependencyService.Get<sHome_UserViewModel>();
        }
        public sHome_IDataStore<sHome_T_IOTBoard> DataStore => DependencyService.Get<sHome_IDataStore<sHome_T_IOTBoard>>() ?? new sHome_T_IOTBoardDataStore();

        public ICommand LoadDataCommand => new Command(async (e) =>
        {
        });

        public ICommand EditAccountCommand => new Command(async (e) =>
        {
            // The title is set before the push, so it is already on the shared model when the new
            // page is created.
            VmsHome_UserViewModel.PageTitle = "Chỉnh sửa người dùng";
            await Application.Current.MainPage.Navigation.PushAsync(new sHome_RegisterUserView());
        });

        public ICommand LogoutCommand => new Command(e =>
        {
            try
            {
                // Logging out pops the current page off the navigation stack; an exception thrown
                // while starting the pop is swallowed.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e1)
            {
            }
           
        });
    }


}
