/*
 * Shows a list of product models and highlights one row in response to gestures. The page takes a
 * shared view model from DependencyService and uses it as its binding context. The gesture handler
 * changes that view model's Items and SelectedItem. A long press always selects the pressed row,
 * while a single tap toggles selection.
 */
using System.Linq;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using XLabs.Forms.Services;
using sApp.Models;
using Xamarin.Essentials;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductModelView : ContentPage
    {
        public JalmeBex_ProductModelViewModel VmJalmeBex_ProductModelViewModel { get; set; }

        public JalmeBex_ProductModelView()
        {
            // The same instance is bound at the end of the constructor and changed by the gesture
            // handler.
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, since ItemsListView is only created there.
            ItemsListView.ItemTemplate = LoadDataTemplate();
            this.BindingContext = VmJalmeBex_ProductModelViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Expects the sender to be a GesturesContentView whose row context is a
            // JalmeBex_T_ProductModel; anything else throws InvalidCastException.
            var item = (JalmeBex_T_ProductModel)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // All serves as a loop here: each lambda returns true, so every row is
                        // reset before one is marked.
                        VmJalmeBex_ProductModelViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductModelViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductModelViewModel.SelectedItem = item;
                        // Requires an entry with the pressed item's Id to exist in Items.
                        VmJalmeBex_ProductModelViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProductModelViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                        break;
                    }
                case GestureType.Singletap:
                    {
                        // Compares references, so tapping row A selects it and tapping A again
                        // clears the selection.
                        if (VmJalmeBex_ProductModelViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_ProductModelViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductModelViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                            VmJalmeBex_ProductModelViewModel.SelectedItem = item;
                            VmJalmeBex_ProductModelViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_ProductModelViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                        }
                        else
                        {
                            // Deselecting leaves every row unhighlighted.
                            VmJalmeBex_ProductModelViewModel.SelectedItem = null;
                            VmJalmeBex_ProductModelViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_ProductModelViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }

                        break;
                    }

            }
        }
    }
}
