using Syncfusion.SfDataGrid.XForms;
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_VendorView : ContentPage
    {
        public JalmeBex_VendorViewModel VmJalmeBex_VendorViewModel { get; set; }

        public JalmeBex_VendorView()
        {
            // The view model comes from DependencyService, so every page built this way gets
            // whatever instance it returns.
            VmJalmeBex_VendorViewModel = DependencyService.Get<ViewModels.JalmeBex_VendorViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Set after InitializeComponent so the page's bindings resolve against the view model.
            BindingContext = VmJalmeBex_VendorViewModel;
        }



        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped view's BindingContext must be an JalmeBex_T_Vendor, or the cast throws.
            JalmeBex_T_Vendor item = (JalmeBex_T_Vendor)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // All() with a lambda that always returns true is used only to visit every
                        // item; returning false would stop the loop early and leave later rows
                        // highlighted.
                        VmJalmeBex_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_VendorViewModel.SelectedItem = item;

                        // Looks the row up by Id rather than reusing the tapped object; if no item
                        // has that Id, FirstOrDefault returns null and this line throws.
                        VmJalmeBex_VendorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_VendorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";


                        break;
                    }

                case GestureType.SingleTap:
                    {
                        // Compares by reference, so a different object with the same Id counts as
                        // not selected and is highlighted instead of cleared.
                        if (VmJalmeBex_VendorViewModel.SelectedItem == item)
                        {
                            VmJalmeBex_VendorViewModel.SelectedItem = null;

                            VmJalmeBex_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        }
                        else
                        {
                            VmJalmeBex_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                            VmJalmeBex_VendorViewModel.SelectedItem = item;
                            VmJalmeBex_VendorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_VendorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                        }


                        break;
                    }

                case GestureType.DoubleTap:
                    break;

            }



        }

    }
}
