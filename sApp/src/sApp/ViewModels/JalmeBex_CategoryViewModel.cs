/*
 * A menu of category screens for the app's master data, such as products, units, warehouses,
 * staff, customers, vendors and tables. Each command pushes one list page onto the main page's
 * navigation stack, and CloseCommand pops the current page. The class holds no state, so the
 * commands are independent and can run in any order. Any exception during navigation is swallowed
 * by an empty catch, so a failed push leaves the user on the current page with no message.
 */
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using sApp.Views;
using Syncfusion.SfDataGrid.XForms;
using Rg.Plugins.Popup.Services;
using sApp.Models;
using sApp.Azures;
using Newtonsoft.Json;

namespace sApp.ViewModels
{
    /// <summary>
    /// All members are commands. Each is an expression-bodied property, so each read returns a new
    /// Command instance.
    /// </summary>
    public class JalmeBex_CategoryViewModel : ViewModelBase
    {

		#region Constructor

		/// <summary>
		/// No fields or dependencies need setting up, so the constructor is empty.
		/// </summary>
		public JalmeBex_CategoryViewModel()
		{
		}

        #endregion

        #region Command
        /// <summary>
        /// Each run creates a new view instance. Tapping the same entry twice therefore stacks two
        /// copies of the page, one above the other.
        /// </summary>
        public ICommand Navigate2ProductCommand => new Command(async (e) =>
        {
            try
            {
                // The push is awaited inside the try, so exceptions from the navigation task are
                // caught here as well.
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductGroupCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductGroupView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2UnitCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_UnitView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductTypeCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductTypeView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductModelCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductModelView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductKindCommand => new Command(async (e) =>
        {
            try
            {
                // This view is written with its Views namespace prefix, unlike most others. It
                // still names a type from sApp.Views.
                await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductKindView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductPartCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductPartView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2MaterialCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductMaterialView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2MaterialKindCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MaterialKindView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2WarehouseCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_WarehouseView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2StaffCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaffView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2DepartmentCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_DepartmentView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2TitleCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaffTitleView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductOwnerCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductOwnerView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2CustomerCommand => new Command(async (e) =>
        {
            try
            {
                // The customer list is the only view here built with an argument: a title string
                // passed to its constructor.
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerView("Danh mục khách hàng"));

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ManufactureCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ManufactureView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2VendorCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_VendorView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2ProductErrorCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductErrorView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2TableCommand => new Command(async (e) =>
        {
            try
            {
                // The table view is also written with its Views namespace prefix.
                await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_TableView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand Navigate2TableAreaCommand => new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableAreaView());

            }
            catch (Exception)
            {

            }
        });
        /// <summary>
        /// PopAsync is not awaited, so the catch only covers exceptions thrown before the call
        /// returns its task. If the main page is not a navigation page, the pop may fail without
        /// any notice.
        /// </summary>
        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        });

        #endregion

    }
}
