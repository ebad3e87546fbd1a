/*
 * A page with its navigation bar hidden that binds to a view model taken from DependencyService,
 * which by default hands back one shared instance, so state set here carries across pages. Each
 * constructor sets IsLoadForErrorFix to false before binding. A long press on a detail row selects
 * and highlights that row, or clears the selection if the row was already selected.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixView : ContentPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }

        public JalmeBex_ErrorFixView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            
            VmJalmeBex_ErrorFixViewModel.IsLoadForErrorFix = false;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
        public JalmeBex_ErrorFixView(JalmeBex_T_ErrorFix _selecteditem)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            // Set before binding so the page opens on the passed row.
            VmJalmeBex_ErrorFixViewModel.SelectedItem = _selecteditem;
            VmJalmeBex_ErrorFixViewModel.IsLoadForErrorFix = false;

            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
        /// <summary>
        /// The string argument is never read, so this acts like the parameterless constructor.
        /// </summary>
        public JalmeBex_ErrorFixView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            
            VmJalmeBex_ErrorFixViewModel.IsLoadForErrorFix = false;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        private void ErroFixDetail_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_ErrorFixDetail)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            // Only a long press goes on; every other gesture returns without touching the
            // selection.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;
                default:
                    return;
            }
            if (VmJalmeBex_ErrorFixViewModel.SelectedErrorFixDetail != item)
            {
                // All is used only for its side effects; the lambda always returns true, so every
                // row is reset.
                VmJalmeBex_ErrorFixViewModel.ErrorFixDetailItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                VmJalmeBex_ErrorFixViewModel.SelectedErrorFixDetail = item;
                // The predicate marks the row and returns true, so only the first row with a
                // matching Id is highlighted: with Ids 3, 5, 5 and item Id 5, only the first 5
                // turns Wheat.
                VmJalmeBex_ErrorFixViewModel.ErrorFixDetailItems.Where(s => (s.Id) == item.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });
            }
            else
            {
                VmJalmeBex_ErrorFixViewModel.SelectedErrorFixDetail = null;
                VmJalmeBex_ErrorFixViewModel.ErrorFixDetailItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
            }
        }
    }
}
