/*
 * Shows customers from a view model obtained through DependencyService and bound as the page's
 * binding context. A single tap on a customer row toggles its selection. Selecting a row clears
 * every row's extra details and colour, then highlights the tapped one. Tapping the selected row
 * again clears the selection and all highlights. Long presses and double taps are received but
 * ignored.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using sApp.Models;
using System.Linq;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_CustomerView : ContentPage
    {
        public sShop_Shop_CustomerViewModel VmsShop_CustomerViewModel { get; set; }
        public sShop_CustomerView()
        {
            VmsShop_CustomerViewModel = DependencyService.Get<sShop_Shop_CustomerViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);

            InitializeComponent();
            BindingContext = VmsShop_CustomerViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's binding context is the customer row that was tapped.
            var item = (sShop_T_Customer)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    if (VmsShop_CustomerViewModel.SelectedItem != item)
                    {
                         // The lambda returns true so All never stops early, and the reset reaches
                         // every item.
                         VmsShop_CustomerViewModel.Items.All(c => { c.IsDisplayExtra=false; return true; });
                         VmsShop_CustomerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmsShop_CustomerViewModel.SelectedItem = item;
                        // The tapped row is found again in Items by Id, and only that entry gets
                        // the extra details and highlight colour.
                        VmsShop_CustomerViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_CustomerViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    else
                    {
                         VmsShop_CustomerViewModel.SelectedItem = null;
                         VmsShop_CustomerViewModel.Items.All(c => { c.IsDisplayExtra=false; return true; });
                         VmsShop_CustomerViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    break;
            }

        }
    }
}
