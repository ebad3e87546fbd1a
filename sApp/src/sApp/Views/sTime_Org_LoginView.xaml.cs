/*
 * A login page with its navigation bar hidden that binds its XAML to a view model taken from the
 * DependencyService.
 */
using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;
using sApp.CustomRenderer;
using System.Security.Cryptography;
using Microsoft.WindowsAzure.Storage.Blob;
using sApp;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sTime_Org_LoginView : ContentPage
	{
		public sTime_All_LoginViewModel VmsTime_All_LoginViewModel { set; get; }

		public sTime_Org_LoginView ()
		{
			// The view model is fetched from the DependencyService rather than constructed here.
			VmsTime_All_LoginViewModel = DependencyService.Get<sTime_All_LoginViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // This runs after InitializeComponent, so the bindings declared in the XAML resolve
            // against this view model.
            this.BindingContext = VmsTime_All_LoginViewModel;
        }
	}
}
