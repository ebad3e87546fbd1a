#region

using System.CodeDom.Compiler;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_EditClientView : ContentPage
    {
        public sStore_Client_CustomerViewModel
            VmsStore_Client_ClientViewModel { get; set; }

        #region Constructors

        public sStore_Client_EditClientView(string title)
        {
            VmsStore_Client_ClientViewModel =
                DependencyService.Get<sStore_Client_CustomerViewModel>();
            VmsStore_Client_ClientViewModel.PageTitle = title;

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmsStore_Client_ClientViewModel;
        }


        #endregion
    }
}
