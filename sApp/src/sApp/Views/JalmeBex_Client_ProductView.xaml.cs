/*
 * Shows a list of products and tracks which one is selected, using a view model fetched as a
 * global instance from DependencyService. The constructor builds the page and binds it to that
 * view model. Gesture events from each product row then update the view model's selection and the
 * display fields of every item. A long press always selects the pressed product. A tap selects it,
 * or clears the selection if it is already the selected one.
 */
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_Client_ProductView: ContentPage
	{

		public JalmeBex_Client_ProductViewModel VmJalmeBex_Client_ProductViewModel { get; set; }
		
		public JalmeBex_Client_ProductView ()
		{
			// With GlobalInstance, every page built here uses one shared view model, so the items
			// and the selection outlive any single page.
			VmJalmeBex_Client_ProductViewModel = DependencyService.Get<JalmeBex_Client_ProductViewModel>(DependencyFetchTarget.GlobalInstance);
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent ();
			// This has to come after InitializeComponent, because ItemsListView is only created
			// there.
			ItemsListView.ItemTemplate = LoadDataTemplate();
			// The binding context is set last, after the template is in place, so bindings resolve
			// against the shared view model.
			BindingContext = VmJalmeBex_Client_ProductViewModel;
		}
		
        /// <summary>
        /// The sender's BindingContext is expected to be an JalmeBex_T_Product, which holds when the
        /// recognizer sits inside a product item template.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (sApp.Models.JalmeBex_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {

                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        // The lambda always returns true, so All never stops early and the loop
                        // visits every item. This clears the extra display on each row.
                        VmJalmeBex_Client_ProductViewModel.Items.All(c => {
                            c.IsDisplayExtra = false;

                            return true;
                            });


                        // Every row is reset to a white background and a blank checkbox before one
                        // row is marked.
                        VmJalmeBex_Client_ProductViewModel.Items.All(c => { c.ChosenColor = "White";
                                                                         c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                                                                        return true; } );

                        

                        VmJalmeBex_Client_ProductViewModel.SelectedItem = item;

                        
                        // Rows are matched by Id, not by reference. An item with the pressed Id
                        // must be in Items, or FirstOrDefault yields null and the assignment
                        // throws.
                        VmJalmeBex_Client_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;


                        // The matched row gets the selected look: a Wheat colour and a marked
                        // checkbox.
                        VmJalmeBex_Client_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        VmJalmeBex_Client_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;


                        return;
                    }
                    
                case XLabs.Forms.Controls.GestureType.Tap:
                    {
                        try
                        {
                            // Tapping any other product moves the selection to it, using the same
                            // steps as a long press.
                            if (VmJalmeBex_Client_ProductViewModel.SelectedItem != item)
                            {
                                VmJalmeBex_Client_ProductViewModel.Items.All(c => {
                                    c.IsDisplayExtra = false;

                                    return true;
                                });


                                VmJalmeBex_Client_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline; return true; });


                                VmJalmeBex_Client_ProductViewModel.SelectedItem = item;


                                VmJalmeBex_Client_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;


                                VmJalmeBex_Client_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                                VmJalmeBex_Client_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;


                            }
                            else
                            {
                                // Tapping the selected product again clears the selection and
                                // resets every row to unselected.
                                VmJalmeBex_Client_ProductViewModel.SelectedItem = null;

                                VmJalmeBex_Client_ProductViewModel.Items.All(c => {
                                    c.IsDisplayExtra = false;

                                    return true;
                                });


                                VmJalmeBex_Client_ProductViewModel.Items.All(c => {
                                    c.ChosenColor = "White";
                                    c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;

                                    return true;
                                });
                            }


                        }
                        catch
                        {

                        }
                        // Any exception thrown in the tap branch is caught and discarded, so the
                        // handler simply returns.
                        return;
                    }
                    
            }

        }

    }
}
