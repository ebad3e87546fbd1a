/*
 * Shows product groups bound to a view model from DependencyService and turns gestures on each row
 * into a single selection. A double gesture always selects the touched group, while a tap toggles
 * it, so tapping the selected group clears the selection. Selecting resets every item to hidden
 * extras and White, then gives the chosen one visible extras and LightSalmon.
 */
using sApp.Favorite;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_ProductGroupView : ContentPage
    {
        public sShop_All_ProductGroupViewModel VmsShop_All_ProductGroupViewModel { get; set; }
        public sShop_All_ProductGroupView()
        {
            // The view model is fetched before InitializeComponent and set as BindingContext
            // afterwards, so the XAML bindings attach to the instance DependencyService returns.
            VmsShop_All_ProductGroupViewModel = DependencyService.Get<sShop_All_ProductGroupViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            BindingContext = VmsShop_All_ProductGroupViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Each row's BindingContext is expected to be a product group; the cast throws if the
            // row is bound to any other type.
            var item = (sApp.Models.sShop_T_ProductGroup)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.Double:
                    {
                        // All is used only as a loop here: the lambda always returns true, so
                        // every item is visited and reset.
                        VmsShop_All_ProductGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_ProductGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmsShop_All_ProductGroupViewModel.SelectedItem = item;
                        VmsShop_All_ProductGroupViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_All_ProductGroupViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                        break;
                    }
                case XLabs.Forms.Controls.GestureType.Tap:
                    {
                        // Tapping a different group moves the selection to it; tapping the current
                        // one goes to the else branch and leaves nothing selected.
                        if (VmsShop_All_ProductGroupViewModel.SelectedItem != item)
                        {
                            VmsShop_All_ProductGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmsShop_All_ProductGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                            VmsShop_All_ProductGroupViewModel.SelectedItem = item;
                            VmsShop_All_ProductGroupViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmsShop_All_ProductGroupViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";

                        }
                        else
                        {
                            // With no selection, every item ends with hidden extras and White, so
                            // no row stays highlighted.
                            VmsShop_All_ProductGroupViewModel.SelectedItem = null;
                            VmsShop_All_ProductGroupViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmsShop_All_ProductGroupViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }

                        break;
                    }

            }
        }
    }
}
