/*
 * Turns the staff title view model into a selectable list page, with at most one item highlighted
 * at a time. The view model comes from DependencyService and becomes the page's binding context.
 * Gestures on each row's GesturesContentView drive the selection. Selection is held in the view
 * model's SelectedItem and in each item's IsDisplayExtra and ChosenColor, and every item is reset
 * before one is marked.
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
    public partial class JalmeBex_StaffTitleView : ContentPage
    {
		public JalmeBex_StaffTitleViewModel VmJalmeBex_StaffTitleViewModel { get; set; }
		public JalmeBex_StaffTitleView()
        {
			// The navigation bar is hidden for this page.
			VmJalmeBex_StaffTitleViewModel = DependencyService.Get<JalmeBex_StaffTitleViewModel>(); NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
			this.BindingContext = VmJalmeBex_StaffTitleViewModel;
     
        }


				private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
				{
						// The row's BindingContext is its data item; `as` yields null if it is
						// some other type.
						var item = ((GesturesContentView)sender).BindingContext as JalmeBex_T_StaffTitle;
						switch (e.GestureType)
						{
							 case GestureType.LongPress:
									// Remove last Chosen Item 
									VmJalmeBex_StaffTitleViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
									// All is called only for its side effect; because the lambda
									// always returns true, every item is visited and cleared.
									VmJalmeBex_StaffTitleViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

									// Chose Item 
									VmJalmeBex_StaffTitleViewModel.SelectedItem = item;
									// The item is looked up in Items by Id, not by reference, to
									// set its flags.
									VmJalmeBex_StaffTitleViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
									VmJalmeBex_StaffTitleViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
									break;

							case GestureType.Tap:
                    // This compares by reference. Tapping the already selected item clears the
                    // selection, and tapping any other item moves it.
                    if (VmJalmeBex_StaffTitleViewModel.SelectedItem != item)
                    {
                        // Remove last Chosen Item 
                        VmJalmeBex_StaffTitleViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_StaffTitleViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        // Chose Item 
                        VmJalmeBex_StaffTitleViewModel.SelectedItem = item;
                        VmJalmeBex_StaffTitleViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_StaffTitleViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_StaffTitleViewModel.SelectedItem = null;
                        // Remove last Chosen Item    
                        VmJalmeBex_StaffTitleViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_StaffTitleViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;

							// Double taps are recognized but change nothing.
							case GestureType.DoubleTap:
								break;
						}
				}
    }
}
