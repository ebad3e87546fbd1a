/*
 * Shows a popup page with no navigation bar, whose XAML bindings read from a customer-kind view
 * model shared across the app.
 */
using System;
using sApp.ViewModels;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CustomerKindChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_CustomerKindViewModel VmJalmeBex_CustomerKindViewModel { get; set; }
        public JalmeBex_CustomerKindChooseView()
        {            
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // GlobalInstance makes the dependency service return one shared instance, so any state
            // set through this page is seen by every other caller fetching it the same way.
            VmJalmeBex_CustomerKindViewModel = DependencyService.Get<JalmeBex_CustomerKindViewModel>(DependencyFetchTarget.GlobalInstance);
            this.BindingContext = VmJalmeBex_CustomerKindViewModel;
        }

        void GesturesContentView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
