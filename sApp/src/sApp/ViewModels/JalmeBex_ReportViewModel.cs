/*
 * Gives a report menu page its bindable commands: four push a report page and one pushes a product
 * group page onto the navigation stack of the application's current main page, and a close command
 * pops the top page. Every command getter builds a new Command on each read. In each command, an
 * exception caught by its try block is dropped, and the user stays on the current page.
 */
using sApp.Models;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace sApp.ViewModels
{
    public class JalmeBex_ReportViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds no state. The commands look up Application.Current.MainPage when they run, not
        /// when they are created.
        /// </summary>
        public JalmeBex_ReportViewModel()
        {

        }


        //----------------------------------------------------------------------------------------
        // Navigation
        public ICommand Navigate2PurchaseReportCommand
        {
            get
            {
                // The lambda is async, so Execute returns to the caller at the first await. Later
                // exceptions inside the lambda are still caught by its own try block.
                return new Command(async (e) =>
                {
                    try
                    {
                        // A new view instance is built on every execution, so each open starts
                        // from a freshly constructed page.
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ReceiveReportView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2ReturnReportCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ReturnReportView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2SaleReportCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_SaleReportView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2InStockReportCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_InStockReportView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand Navigate2IORReportCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // This command pushes JalmeBex_ProductGroupView, not a view named after a
                        // report.
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductGroupView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }



        //----------------------------------------------------------------------------------------
        // ICommand
        public ICommand CloseCommand
        {
            get
            {
                // Unlike the push commands, this lambda is synchronous and PopAsync is not
                // awaited. The catch therefore only sees exceptions thrown before PopAsync returns
                // its task.
                return new Command((e) =>
                {
                    try
                    {
                        Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    { }
                });
            }
        }

    }
}
