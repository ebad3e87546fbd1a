/*
 * Page that hides its navigation bar, binds to a view model from DependencyService, and turns
 * gestures on list rows into a single highlighted selection. Both long press and single tap first
 * reset every item's extra panel and colour to "White", then mark the touched item as selected,
 * show its extras and colour it "Wheat". A single tap on the already selected item clears the
 * selection instead.
 */
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ManufactureView : ContentPage
    {
        public JalmeBex_ManufactureViewModel VmJalmeBex_ManufactureViewModel { get; set; }
        public JalmeBex_ManufactureView()
        {
            // The view model is fetched before InitializeComponent and assigned as BindingContext
            // after it, so the XAML bindings see it once built.
            VmJalmeBex_ManufactureViewModel = DependencyService.Get<JalmeBex_ManufactureViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ManufactureViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The touched row's model comes from the gesture view's BindingContext.
            var item = (sender as XLabs.Forms.Controls.GesturesContentView).BindingContext as Models.JalmeBex_T_Manufacture;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress://nhấn lâu
                    // All with a lambda that always returns true visits every item, because All
                    // stops at the first false.
                    VmJalmeBex_ManufactureViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ManufactureViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ManufactureViewModel.SelectedItem = item;
                    // The highlight looks the item up by Id and assumes one with that Id is in
                    // Items.
                    VmJalmeBex_ManufactureViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ManufactureViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        // A reference comparison, so only the same instance counts as already
                        // selected.
                        if (VmJalmeBex_ManufactureViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_ManufactureViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ManufactureViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                            VmJalmeBex_ManufactureViewModel.SelectedItem = item;

                            VmJalmeBex_ManufactureViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_ManufactureViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        }
                        else
                        {
                            // A second tap toggles the selection off, leaving nothing highlighted.
                            VmJalmeBex_ManufactureViewModel.SelectedItem = null;
                            VmJalmeBex_ManufactureViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ManufactureViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }
                        break;
                    }
                // Double tap and any other gesture change nothing.
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                default:
                    break;
            }

        }
    }
}
