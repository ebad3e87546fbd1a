/*
 * Provides one navigation command for each management screen: products, customers, vendors,
 * product groups, units, tables and table areas. Each command pushes a fresh instance of its view
 * onto the navigation stack of the application's current main page. The view model holds no state,
 * so the commands can run in any order and repeatedly, each run stacking another page.
 */
using sApp.Views;

using System;

using Xamarin.Forms;

namespace sApp.ViewModels
{
    public class sShop_Shop_CategoreSystemViewModel : ViewModelBase
    {
        #region[]
        public sShop_Shop_CategoreSystemViewModel()
        {
        }
        #endregion[]

        #region[]
        /// <summary>
        /// Every read of this expression-bodied property builds a new Command. The command ignores
        /// its parameter e and awaits the push, so going back from the pushed page returns to this
        /// one.
        /// </summary>
        public System.Windows.Input.ICommand Navigate2ProductCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                // A new view is created on each execution, so no page state carries over between
                // visits.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_ProductView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand Navigate2CustomerCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_CustomerView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand Navigate2VendorCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_VendorView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand Navigate2ProductGroupCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                // The All-prefixed views below are pushed the same way. PushAsync needs
                // Application.Current.MainPage to sit inside a navigation stack such as a
                // NavigationPage; otherwise the call throws and the catch leaves the current page
                // showing.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_All_ProductGroupView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand Navigate2UnitCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_All_UnitView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand Navigate2TableCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_All_TableView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });

        public System.Windows.Input.ICommand Navigate2TableAreaCommand => new Xamarin.Forms.Command(async (e) =>
        {
            #region[]
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new sShop_All_TableAreaView());
            }
            catch (Exception ex)
            {
            }
            #endregion[]
        });
        #endregion[]
    }
}
