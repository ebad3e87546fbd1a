/*
 * Shows a popup page whose bindings come from a view model obtained through DependencyService.
 * Each constructor hides the navigation bar and builds the XAML. It can then store a caller tag
 * and a product kind id on that view model before making it the binding context, so bindings
 * already see those values on their first evaluation.
 */
using elviZo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using XLabs.Forms.Behaviors;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;
using Syncfusion.ListView.XForms;
using elviZo.Models;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductModelChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_ProductModelViewModel VmJalmeBex_ProductModelViewModel { get; set; }

        #region Contructor
        public JalmeBex_ProductModelChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // DependencyService.Get returns a global instance by default, so this view model is
            // shared by every page built here, along with any CallFrom or IdProductKind an earlier
            // page set. This constructor leaves those values unchanged.
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();
            BindingContext = VmJalmeBex_ProductModelViewModel;


        }


        public JalmeBex_ProductModelChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();
            VmJalmeBex_ProductModelViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_ProductModelViewModel;


        }

        public JalmeBex_ProductModelChooseView(string _callfrom, Guid _idproductkind)
        {
            NavigationPage.SetHasNavigationBar(this, false);
          
            InitializeComponent();
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();

            // Assigned before BindingContext so the first binding pass already sees the chosen
            // product kind.
            VmJalmeBex_ProductModelViewModel.IdProductKind = _idproductkind;

            VmJalmeBex_ProductModelViewModel.CallFrom = _callfrom;

            BindingContext = VmJalmeBex_ProductModelViewModel;


        }
    
        #endregion



        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
           
        }
    }
}
