/*
 * Backs the account and extras menu page. LoadDataCommand copies the current user from
 * Favorite.sStoreAppUserInfo into User. The other commands push new pages onto the navigation
 * stack of Application.Current.MainPage. The assembly attribute registers the class with
 * DependencyService.
 */
using sApp.Models;
using sApp.Views;
using Syncfusion.DataSource;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_ExtraViewModel))]

namespace sApp.ViewModels
{
    public class sStore_ExtraViewModel : ViewModelBase
    {
        public sStore_T_User User
        {
            get { return _user; }
            set
            {
                if (SetProperty(ref _user, value))
                {
                    this.RaisePropertyChanged(nameof(User));
                }
            }
        }

        sStore_T_User _user;

        /// <summary>
        /// Starts with an empty user so bindings have an object before LoadDataCommand runs.
        /// </summary>
        public sStore_ExtraViewModel()
        {
            User = new sStore_T_User();
        }

        #region Commands

        public ICommand LoadDataCommand
        { 
            get
            {
                return new Command(async e =>
                {
                    // Reads CurUser each time the command runs, so running it again refreshes the
                    // page after the user changes. A null CurUser makes User null.
                    User = Favorite.sStoreAppUserInfo.CurUser;
                });
            }
        }

        public ICommand EditAccountCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // The caption string is the only thing passed to sStore_RegisterUserView here;
                    // no user object goes with it.
                    await Application.Current.MainPage.Navigation.PushAsync(new sStore_RegisterUserView("Chỉnh sửa người dùng"));
                });
            }
        }

        public ICommand Navigate2CategoryCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // Any exception while creating or pushing the page is caught and
                        // discarded.
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_CategoryView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2SystemSettingCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_SystemSettingView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand StatisticAndReportCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {

                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_SystemSettingView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand LogoutCommand
        {
            get
            {
                return new Command(e =>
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
        #endregion
    }
}
