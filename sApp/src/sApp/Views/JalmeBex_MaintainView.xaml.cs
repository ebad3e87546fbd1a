using Plugin.Media;
using sApp.CustomRenderer;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class JalmeBex_MaintainView : ContentPage
	{
        public JalmeBex_MaintainViewModel VmJalmeBex_MaintainViewModel { get; set; }

		public JalmeBex_MaintainView ()
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();

            VmJalmeBex_MaintainViewModel = DependencyService.Get<JalmeBex_MaintainViewModel>();
            BindingContext = VmJalmeBex_MaintainViewModel;
		}

		public JalmeBex_MaintainView (string abc)
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();

            VmJalmeBex_MaintainViewModel = DependencyService.Get<JalmeBex_MaintainViewModel>();
            BindingContext = VmJalmeBex_MaintainViewModel;
		}

        /// <summary>
        /// Handles taps on an error-fix row as a toggle. Tapping an unselected row makes it the
        /// only highlighted and expanded row, and tapping the selected row again clears everything.
        /// </summary>
        private void ErroFixDetail_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var viewCell = (XLabs.Forms.Controls.GesturesContentView)sender;
            // The cast assumes each cell is bound to an JalmeBex_T_ErrorFixDetail; a null binding
            // would throw at item.Id below.
            var item = (JalmeBex_T_ErrorFixDetail)viewCell.BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    if (VmJalmeBex_MaintainViewModel.SelectedErrorFixDetail != item)
                    {
                        // All is used as a loop here: the lambda always returns true, so every
                        // item is visited and reset to white and collapsed before the new row is
                        // marked.
                        VmJalmeBex_MaintainViewModel.ErrorFixDetailItems.All(c =>
                            {
                                c.IsDisplayExtra = false;
                                c.ChosenColor = "White";
                                return true;
                            });

                        VmJalmeBex_MaintainViewModel.SelectedErrorFixDetail = item;

                        // FirstOrDefault stops at the first item whose lambda returns true. Only
                        // the first item with a matching Id is highlighted and expanded, even if
                        // other items share that Id.
                        VmJalmeBex_MaintainViewModel.ErrorFixDetailItems.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                            {
                                c.ChosenColor = "Wheat";
                                c.IsDisplayExtra = true;
                                return true;
                            });
                    }
                    else
                    {
                        // Second tap on the current selection: the view model's selection is
                        // cleared and every row returns to white and collapsed, so no row stays
                        // highlighted.
                        VmJalmeBex_MaintainViewModel.SelectedErrorFixDetail = null;

                        VmJalmeBex_MaintainViewModel.ErrorFixDetailItems.All(c =>
                            {
                                c.ChosenColor = "White";
                                c.IsDisplayExtra = false;
                                return true;
                            }
                        );
                    }



                    break;
                // Gestures other than a single tap leave the selection and row colours unchanged.
                default:
                    break;
            }
        }
    }
}
