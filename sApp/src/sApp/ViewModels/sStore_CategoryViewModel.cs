/*
 * Backs the category menu page. Each command either pushes a new page onto the navigation stack of
 * Application.Current.MainPage or pops the current one when closing. The view model keeps no state
 * of its own, and every command catches and discards any exception thrown while navigating. The
 * assembly attribute below registers the class with DependencyService so it can be resolved there.
 */
using System;
using sApp.Models;
using System.Windows.Input;
using Xamarin.Forms;
using sApp.Views;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_CategoryViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Derives from ViewModelBase but adds no properties, so only the command getters matter to
    /// bindings.
    /// </summary>
    public class sStore_CategoryViewModel : ViewModelBase
    {
        public sStore_CategoryViewModel()
        {
           
        }

        #region Commands

        /// <summary>
        /// The getter builds a new Command on every read, so a binding that reads it twice gets two
        /// distinct instances. None of them has a CanExecute condition.
        /// </summary>
        public ICommand Navigate2ProductCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // A fresh product view is created on each tap, so pressing twice pushes
                        // two pages.
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2CustomerCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // The caption string is handed to the customer view's constructor as its
                        // only argument.
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerView("Danh mục khách hàng"));
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2VendorCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2ProductGroupCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2UnitCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2TableCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand Navigate2TableAreaCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                    }
                    catch (Exception ex)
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
                        // PopAsync is not awaited, so the command returns at once and the catch
                        // only sees exceptions thrown before the task is handed back.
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
