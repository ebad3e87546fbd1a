/*
 * A Xamarin.Forms page lists material kinds from a view model fetched through DependencyService
 * and handles gestures on each row. A single tap on an unselected row clears the extra display and
 * the colour of every item, then selects the tapped row and marks it Wheat. A single tap on the
 * selected row deselects it. A long press always selects, and a double tap does nothing.
 */
using System.Linq;
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaterialKindView : ContentPage
    {
        public JalmeBex_MaterialKindViewModel VmJalmeBex_MaterialKindViewModel { get; set; }

        public JalmeBex_MaterialKindView()
        {
            VmJalmeBex_MaterialKindViewModel = DependencyService.Get<JalmeBex_MaterialKindViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The binding context is the same view-model instance that the gesture handler
            // changes, so its changes reach the bound view.
            BindingContext = VmJalmeBex_MaterialKindViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The row's BindingContext is taken as its material-kind model, so the cast fails for
            // any other type.
            var item = (sApp.Models.JalmeBex_T_MaterialKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    if (VmJalmeBex_MaterialKindViewModel.SelectedItem != item)
                    {
                        // All is used only for its side effect, and the lambda returns true so
                        // every item is visited.
                        VmJalmeBex_MaterialKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_MaterialKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_MaterialKindViewModel.SelectedItem = item;
                        // The list entry is found by matching the tapped item's Id.
                        VmJalmeBex_MaterialKindViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_MaterialKindViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    }
                    else
                    {
                        VmJalmeBex_MaterialKindViewModel.SelectedItem = null;
                        VmJalmeBex_MaterialKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_MaterialKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                 // Unlike a single tap, a long press never toggles, so it keeps a row selected
                 // even when it is already selected.
                 case XLabs.Forms.Controls.GestureType.LongPress:
                    VmJalmeBex_MaterialKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_MaterialKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_MaterialKindViewModel.SelectedItem = item;
                    VmJalmeBex_MaterialKindViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_MaterialKindViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    break;

            }
          
        }
    }
}
