/*
 * A Xamarin.Forms page that lists vendors from a shared view model and lets the user expand and
 * highlight one vendor at a time by tapping it. The constructor gets the view model before
 * InitializeComponent and binds the page to it. The tap handler clears the extra display and
 * colour of every item, then marks the tapped vendor, or leaves all cleared when the current
 * selection is tapped again.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using Xamarin.Essentials;
using sApp.ViewModels;
using sApp.Models;
using Corcav.Behaviors;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_VendorView : ContentPage
    {
        public sShop_Shop_VendorViewModel VmsShop_VendorViewModel { get; set; }

		public sShop_VendorView ()
		{
            // GlobalInstance makes DependencyService return one shared instance, so every page
            // built this way uses the same view model object.
            VmsShop_VendorViewModel = DependencyService.Get<sShop_Shop_VendorViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, true);

            InitializeComponent();
            BindingContext = VmsShop_VendorViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var ItemTapped = (sShop_T_Vendor)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.Tap:
                    {
                        if (VmsShop_VendorViewModel.SelectedItem != ItemTapped)
                        {
                            // All is used only for its side effect; each lambda returns true so
                            // that All goes on to visit every item.
                            VmsShop_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmsShop_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                            VmsShop_VendorViewModel.SelectedItem = ItemTapped;

                            // The entry in Items is found by matching Id, not by object reference.
                            VmsShop_VendorViewModel.Items.Where(s => s.Id == ItemTapped.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmsShop_VendorViewModel.Items.Where(x => x.Id == ItemTapped.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                        }
                        else
                        {
                            // Tapping the vendor that is already selected deselects it.
                            VmsShop_VendorViewModel.SelectedItem = null;

                            VmsShop_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmsShop_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }
                        break;
                    }
            }
        }
    }
}
