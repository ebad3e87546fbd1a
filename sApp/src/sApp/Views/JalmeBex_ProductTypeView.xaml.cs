/*
 * A page that shows product types, binds to a view model from the dependency service and turns
 * long presses and taps on item views into selection state. Both gestures first reset every item
 * to unhighlighted, then mark the one pressed: IsDisplayExtra on and ChosenColor "Wheat".
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductTypeView : ContentPage
    {
        public JalmeBex_ProductTypeViewModel VmJalmeBex_ProductTypeViewModel { get; set; }
        public JalmeBex_ProductTypeView()
        {
            // The view model is fetched before InitializeComponent but only set as BindingContext
            // afterwards.
            this.VmJalmeBex_ProductTypeViewModel = (JalmeBex_ProductTypeViewModel)DependencyService.Get<JalmeBex_ProductTypeViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ProductTypeViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Each gesture view's BindingContext is the product type row it displays.
            var item = (JalmeBex_T_ProductType)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // All is used only for its side effect; the lambda returns true so it visits
                    // every item instead of stopping at the first false.
                    VmJalmeBex_ProductTypeViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_ProductTypeViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_ProductTypeViewModel.SelectedItem = item;
                    // The item is looked up in Items by Id, not by reference, before it is marked.
                    VmJalmeBex_ProductTypeViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_ProductTypeViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case XLabs.Forms.Controls.GestureType.Tap:
                    // Tapping an item that is not the current selection selects it like a long
                    // press does.
                    if (VmJalmeBex_ProductTypeViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_ProductTypeViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductTypeViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductTypeViewModel.SelectedItem = item;
                        VmJalmeBex_ProductTypeViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProductTypeViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        // Tapping the selected item again toggles it off, leaving no selection and
                        // no highlighted item.
                        VmJalmeBex_ProductTypeViewModel.SelectedItem = null;
                        VmJalmeBex_ProductTypeViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductTypeViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
            }
        }
    }
}
