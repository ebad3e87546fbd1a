/*
 * A Xamarin.Forms page lists staff records from a view model resolved through DependencyService
 * and highlights one row at a time. A long press or tap on a row resets every item's
 * IsDisplayExtra and ChosenColor, then marks the pressed item as SelectedItem and sets its flag
 * and colour. Tapping the already-selected row clears the selection instead.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StaffView : ContentPage
    {
        public JalmeBex_StaffViewModel VmJalmeBex_StaffViewModel { get; set; }
       
        public JalmeBex_StaffView()
        {
            // DependencyService.Get returns a global instance by default, so the selection state
            // outlives this page.
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_StaffViewModel;
        }

        #region Gesture Events
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Each row's BindingContext is its staff record; the cast throws if a row is bound to
            // another type.
            var item = (JalmeBex_T_Staff)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // All is used only for its side effect; the lambda returns true so every item
                    // is visited.
                    VmJalmeBex_StaffViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_StaffViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_StaffViewModel.SelectedItem = item;
                    // The item must be in Items with a matching Id, or FirstOrDefault returns null
                    // here.
                    VmJalmeBex_StaffViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_StaffViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case GestureType.Tap:
                    // Reference comparison, so tapping the selected row again takes the else
                    // branch and deselects it.
                    if (VmJalmeBex_StaffViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_StaffViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_StaffViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_StaffViewModel.SelectedItem = item;
                        VmJalmeBex_StaffViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_StaffViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_StaffViewModel.SelectedItem = null;
                        VmJalmeBex_StaffViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_StaffViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
