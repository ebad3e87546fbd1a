/*
 * Exposes the client's order-management menu as three bindable commands: two push the
 * receive-order list and return-order list pages onto the main page's navigation stack, and one
 * pops the current page. Each getter builds a new Command on every read, so a binding gets a fresh
 * instance each time. Navigation errors are caught and dropped without any message, leaving the
 * current page in place.
 */
using sApp.DependencyServices;
using sApp.Favorite;
using System;
using Xamarin.Forms;
using sApp.Models;
using System.Windows.Input;
using sApp.Azures;
using System.Security.Cryptography;

namespace sApp.ViewModels
{
    public class JalmeBex_Client_OrderManagementViewModel : ViewModelBase
    {
        #region creator
        public JalmeBex_Client_OrderManagementViewModel() { }
        #endregion

        #region command
        public ICommand Navigate2ReceiveOrderCommand
        {
            get
            {
                // The lambda is async so PushAsync is awaited, and a failure while pushing the
                // page reaches the catch.
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_Client_ReceiveOrderListView());
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    finally
                    {

                    }
                });
            }
        }
        public ICommand Navigate2ReturnOrderCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_Client_ReturnOrderListView());
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    finally
                    {

                    }
                });
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return new Command(e =>
                {
                    try
                    {
                        // PopAsync is not awaited, so the catch only covers exceptions thrown
                        // while starting the pop, and the command finishes before the page is
                        // removed.
                        Application.Current.MainPage.Navigation.PopAsync();
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    finally
                    {

                    }
                });
            }
        }
        #endregion
    }
}
