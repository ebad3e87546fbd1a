/*
 * Shows department items on a page and lets the user pick one by touch gestures. The constructor
 * takes the view model from the DependencyService, hides the navigation bar, builds the XAML and
 * binds the page to that view model. Each gesture view raises the handler, which reads its item
 * from the binding context and updates the view model. The selected item gets IsDisplayExtra true
 * and the "Wheat" colour, while every other item is reset to "White".
 */
using System.Linq;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;

using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DepartmentView : ContentPage
    {
        public JalmeBex_DepartmentViewModel VmJalmeBex_DepartmentViewModel { get; set; }

        /// <summary>
        /// A long press always selects the touched item; a single tap selects it, or clears the
        /// selection when it is already the selected item; a double tap does nothing.
        /// </summary>
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var current = sender as GesturesContentView;
            var item = current.BindingContext as JalmeBex_T_Department;

            switch (e.GestureType)
            {
                case GestureType.OneFingerDoubleTap:
                    break;

                case GestureType.OneFingerLongPress:
                    {
                        // All is used here only to visit every item: the lambda always returns
                        // true, so All never stops early.
                        VmJalmeBex_DepartmentViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_DepartmentViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_DepartmentViewModel.SelectedItem = item;
                        // The item is looked up again in Items by Id, so the flag and colour are
                        // set on the list entry with that Id.
                        VmJalmeBex_DepartmentViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_DepartmentViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    break;

                case GestureType.OneFingerSingleTap:
                    if (VmJalmeBex_DepartmentViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_DepartmentViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_DepartmentViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_DepartmentViewModel.SelectedItem = item;
                        VmJalmeBex_DepartmentViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_DepartmentViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_DepartmentViewModel.SelectedItem = null;
                        VmJalmeBex_DepartmentViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_DepartmentViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                default:
                    break;
            }
        }

        public JalmeBex_DepartmentView()
		{
			VmJalmeBex_DepartmentViewModel = DependencyService.Get<JalmeBex_DepartmentViewModel>();

			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();

			BindingContext = VmJalmeBex_DepartmentViewModel;
		}
	}
}
