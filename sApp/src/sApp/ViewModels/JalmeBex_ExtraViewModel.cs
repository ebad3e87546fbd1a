/*
 * Backs a menu screen whose bindable commands each open another page or popup, or log out. Loading
 * copies the current user from the shared JalmeBexAppUserInfo into User, marks tag reading as
 * ready and creates the RFID model once. Logout sets a shared flag and pops this page. Every
 * command property builds a new Command each time it is read, so a binding that reads it once
 * keeps that instance. Most navigation commands push onto Application.Current.MainPage.Navigation
 * inside a try/catch that discards any exception, so a failed push leaves the user on this menu
 * with no message. The assembly attribute registers the class with the Xamarin.Forms
 * DependencyService.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.TabView;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ExtraViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_ExtraViewModel : ViewModelBase
    {
        private JalmeBex_T_User _user;

        public JalmeBex_ExtraViewModel()
        {
            // Starts with an empty user object, so bindings to User's members have something to
            // read until LoadDataCommand replaces it with the shared current user.
            User = new JalmeBex_T_User();
        }

        public JalmeBex_T_User User
        {
            get => _user;
            // The extra RaisePropertyChanged runs only when SetProperty reports a change.
            // Assigning the instance User already holds raises nothing from this setter.
            set { if (SetProperty(ref _user, value)) RaisePropertyChanged(nameof(User)); }
        }
        //Command
        public ICommand LoadDataCommand
        {
            get
            {
                // The IsBusy check ignores a load requested while another is still running. The
                // body contains no await, so each execution runs to the end synchronously and
                // IsBusy is cleared before Execute returns.
                return new Command(

                    async (e) =>
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;
                        // Any exception from these steps is swallowed by the empty catch, and
                        // finally always clears IsBusy so the next load can run.
                        try
                        {
                            // User takes whatever CurUser holds at this moment, null included, and
                            // the setter notifies the view only when that differs from the current
                            // value.
                            User = JalmeBexAppUserInfo.CurUser;
                            // Sets the tag reader flag and connects the reader once the menu has
                            // loaded, so tag reading is ready only after this screen is open.
                            JalmeBexAppUserInfo.IsReadyForRFID = true;
                            // The ??= operator builds the RFID model only while the field is still
                            // null, so later loads keep the same instance and do not create
                            // another one.
                            rfidModel ??= new sApp.Model.RfidModel();
                        }
                        catch  { }
                        finally { IsBusy = false; }
                    
                    });
            }
        }

        public ICommand EditAccountCommand
        {
            get
            {
                return new Command(
                   async (e) =>
                   {
                        // Unlike most commands below, this push has no try/catch, so an exception
                        // from it is not handled by the command. A fixed string is passed to the
                        // register view's constructor.
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_RegisterUserView("Chỉnh sửa người dùng"));
                   });
            }
        }

        public ICommand Navigate2UserCommand
        {
            get
            {
                return new Command(
                   async (e) =>
                   {
                        // Like the edit command, this push is not wrapped in a try/catch, so a
                        // navigation failure here is not handled by the command.
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_UserView());
                   });
            }
        }

        public ICommand Navigate2UserGroupCommand
        {
            get
            {
                return new Command(
                   async (e) =>
                   {
                       // This push is also not guarded by a try/catch.
                       await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_UserGroupView());
                   });
            }
        }

        public ICommand Navigate2ReaderConnectCommand
        {
            get
            {
                return new Command(
                   async (e) =>{
                        //Exception: Navigation list của popup nav không hoạt động của MainPage
                        try
                        {
                            // Pushes the same JalmeBex_ReaderList page as
                            // Navigate2ReaderConnectionCommand further down, so either binding
                            // opens the reader list.
                            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReaderList());
                        }
                        catch(Exception) { }
                        
                   });
            }
        }

        public ICommand Navigate2SystemSetupCommand
        {
            get
            {
                return new Command(
                   async (e) =>{
                        //Exception: Navigation list của popup nav không hoạt động của MainPage
                        try
                        {
                            // The catch discards any exception from the push, so if the push fails
                            // the menu stays on screen and no message is shown.
                            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_SystemSettingView());
                        }
                        catch (Exception) { }
                   });
            }
        }

        public ICommand Navigate2CategoryCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // A new page instance is built on every execution. The command keeps no
                           // reference to a page between taps.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CategoryFlatView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2TagAsignCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // Passes true to JalmeBex_TagAsignView's constructor. Apart from the
                           // edit command's string, this is the only argument any navigation
                           // command here gives its page.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignView(true));
                       }
                       catch (Exception) { }
                   });
            }
        }

        public ICommand Navigate2ErrorCollectCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // The push is awaited, so exceptions raised while the navigation task
                           // completes also reach the catch, not only those thrown before the task
                           // is returned.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ErrorCollectView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2TaskAsignCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_TaskAsignView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2WorkTableCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_WorkTableView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2ErrorFixCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ErrorFixView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2MaintainCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_MaintainView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2ProductStockCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductStockView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2SaleCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // Despite the command's name, this opens the sale order list page, not
                           // a single sale.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_SaleOrderListView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2SamplePrintCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_SamplePrintView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2BarChartCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // The command is named for a bar chart but pushes JalmeBex_ReportView,
                           // so a binding to Navigate2BarChartCommand lands on the report page.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReportView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2StoreMoveCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // The Store-named commands (move, audit) and the lend command open
                           // ProductStock pages, so store transfers, lending and audits are all
                           // reached through product stock views.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductStockMoveView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2ProductLendCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductStockLendView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2StoreAuditCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductStockAuditView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2SalePromotionCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_PromotionView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2ErrorFixWorkHistoryCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ErrorFixWorkHistoryView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2MaintainWorkHistoryCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MaintainWorkHistoryView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2TagCheckCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagCheckView());
                       }
                       catch (Exception) { }

                   });
            }
        }

        public ICommand Navigate2ReaderConnectionCommand
        {
            get
            {
                return new Command(

                   async (e) =>
                   {
                       //Exception: Navigation list của popup nav không hoạt động của MainPage
                       try
                       {
                           // Same destination as Navigate2ReaderConnectCommand above, with the
                           // same discarded-exception handling.
                           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReaderList());
                       }
                       catch (Exception) { }

                   });
            }
        }

        /// <summary>
        /// The property is marked Obsolete, but the command it returns still builds and shows the
        /// about popup when it is bound and executed.
        /// </summary>
        [Obsolete]
        public ICommand Navigate2SystemAboutCommand
        {
            get
            {
                return new Command(
                    async (e) =>
                    {
                        //Exception: Navigation list của popup nav không hoạt động của MainPage
                        try
                        {
                            // Create Popup Page
                            var popup = new JalmeBex_SystemAboutView()
                            {
                                Animation = new ScaleAnimation()
                                {
                                    PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                                    PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
                                }
                            };

                            // Shows the about page on the Rg.Plugins.Popup stack rather than
                            // MainPage.Navigation, so it appears over the current page. The
                            // ScaleAnimation set above brings it in from the right and takes it
                            // out to the left, and true asks for the animation to run.
                            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup, true);
                        }
                        catch (Exception) { }

                    });
            }
        }


        public ICommand LogoutCommand
        {
            get
            {
                return new Command(
                    (e) =>
                    {
                        //Exception: Navigation list của popup nav không hoạt động của MainPage
                        try
                        {
                            // The logout flag is set before the pop starts, so it already reads
                            // true when the pop begins.
                            JalmeBexAppUserInfo.IsLogout = true;
                            // PopAsync is not awaited, so this catch only sees exceptions thrown
                            // before the navigation task is returned. Failures inside that task
                            // are not observed by this command.
                            Application.Current.MainPage.Navigation.PopAsync();
                        }
                        catch (Exception) { }
                    }
                );
            }
        }
    }
}
