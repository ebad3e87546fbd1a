/*
 * Shows table areas from a view model obtained through DependencyService and lets the user keep at
 * most one highlighted item through gestures. A long press always selects the pressed item. A
 * single tap selects it, or clears the selection if it is already selected. Each selection first
 * resets every item's extra display and color, then marks the chosen item.
 */
using elviZo.Views;
using elviZo.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.Models;
namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_TableAreaView : ContentPage
    {

        public sShop_All_TableAreaViewModel VmsShop_All_TableAreaViewModel { get; set; }
        public sShop_All_TableAreaView()
        {
            VmsShop_All_TableAreaViewModel = DependencyService.Get<sShop_All_TableAreaViewModel>();

            NavigationPage.SetHasNavigationBar(this, true);

            InitializeComponent();
            BindingContext = VmsShop_All_TableAreaViewModel;

        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

            // Each gesture view's BindingContext is the table-area row it displays.
            var item = (sShop_T_TableArea)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:

                    // The lambda always returns true, so All visits every item and works as a
                    // foreach.
                    VmsShop_All_TableAreaViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmsShop_All_TableAreaViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmsShop_All_TableAreaViewModel.SelectedItem = item;
                    // The item is looked up by Id in Items rather than used directly.
                    VmsShop_All_TableAreaViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmsShop_All_TableAreaViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:

                    // This is a reference comparison, so tapping the current selection takes the
                    // else branch.
                    if (VmsShop_All_TableAreaViewModel.SelectedItem != item)
                    {
                        VmsShop_All_TableAreaViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_TableAreaViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmsShop_All_TableAreaViewModel.SelectedItem = item;
                        VmsShop_All_TableAreaViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_All_TableAreaViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    else
                    {
                        // Deselecting clears SelectedItem and returns every item to White with its
                        // extra display hidden.
                        VmsShop_All_TableAreaViewModel.SelectedItem = null;
                        VmsShop_All_TableAreaViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_TableAreaViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
            }

        }
    }
}
