/*
 * Shows a full-screen page of unit items whose binding context is a view model fetched from
 * Xamarin's DependencyService, and turns gestures on the items into a single highlighted
 * selection. A long press always selects the pressed item; a tap selects it or, if it is already
 * selected, clears the selection. Selecting resets every item's extra display and colour before
 * marking the chosen one, so at most one item shows as highlighted.
 */
using System.Linq;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UnitView : ContentPage
    {
        #region Fields
        #endregion
        #region Properties
        public ViewModels.JalmeBex_UnitViewModel VmJalmeBex_UnitViewModel { get; set; }       
        #endregion
        #region Constructors
        public JalmeBex_UnitView()
        {
            // The view model is fetched before InitializeComponent, and BindingContext is assigned
            // afterwards, so XAML bindings resolve against this instance.
            VmJalmeBex_UnitViewModel = DependencyService.Get<ViewModels.JalmeBex_UnitViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_UnitViewModel;
        }
        #endregion
        #region Methods
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped row's item is taken from the gesture view's own binding context.
            JalmeBex_T_Unit item = (sender as GesturesContentView).BindingContext as JalmeBex_T_Unit;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // All is used as a loop: each lambda returns true, so All never stops
                        // early and every item is reset.
                        VmJalmeBex_UnitViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_UnitViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_UnitViewModel.SelectedItem = item;
                        // The item to highlight is found again in Items by Id rather than by
                        // reference.
                        VmJalmeBex_UnitViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_UnitViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        break;
                    }
                case GestureType.Tap:
                    {
                        // This is a reference comparison. Tapping A selects A, tapping A again
                        // clears it, and tapping B moves the highlight to B.
                        if (VmJalmeBex_UnitViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_UnitViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_UnitViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                            VmJalmeBex_UnitViewModel.SelectedItem = item;
                            VmJalmeBex_UnitViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_UnitViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        }
                        else
                        {
                            VmJalmeBex_UnitViewModel.SelectedItem = null;
                            VmJalmeBex_UnitViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_UnitViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }
                        break;
                    }
                // Double taps, and any other gesture type, leave the selection unchanged.
                case GestureType.DoubleTap:
                    {
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        #endregion
    }
}
