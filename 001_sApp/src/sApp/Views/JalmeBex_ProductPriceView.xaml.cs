using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using sApp.Models;
using sApp.Favorite;
using System.Linq;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPriceView : ContentPage
	{
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_ProductPriceView ()
		{
            // The view model comes from DependencyService, so it is resolved before
            // InitializeComponent and then used as the binding context.
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            BindingContext = VmJalmeBex_ProductViewModel;
		}

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var item =(JalmeBex_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All is used only to visit every item; each lambda returns true so the scan
                    // never stops early and every row is reset.
                    VmJalmeBex_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; c.ChosenCaption = IconFont.CheckboxBlankOutline; return true; });

                    // The reset above must run before the chosen row is marked, or the reset would
                    // clear the new highlight. A long press always selects, even the row that is
                    // already selected.
                    VmJalmeBex_ProductViewModel.SelectedItem = item;
                    // The row is found again by Id, so the flag lands on the matching row in Items
                    // rather than on the tapped binding object.
                    VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = IconFont.CheckboxMarkedOutline;
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    try
                    {
                        // This compares references, while the marking below matches by Id.
                        if (VmJalmeBex_ProductViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                            VmJalmeBex_ProductViewModel.SelectedItem = item;
                            VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = IconFont.CheckboxMarkedOutline;
                        }
                        else
                        {
                            // A tap on the selected row toggles it off: it clears the selection
                            // and resets every row to the unselected look.
                            VmJalmeBex_ProductViewModel.SelectedItem = null;
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; c.ChosenCaption = IconFont.CheckboxBlankOutline; return true; });
                        }

                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
        }
    }
}
