/*
 * Shows a table list bound to a view model that is shared as one global instance, and turns
 * gestures on its rows into a single selection. A long press always selects the pressed row. A tap
 * selects the row, or clears the selection if that row is already selected. To show a selection,
 * the code first clears every row's extra display and color, then marks only the chosen row.
 */
using sApp.Favorite;
using sApp.Models;
using System.Linq;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.ViewModels;
using XLabs;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_All_TableView : ContentPage
    {
        public sShop_All_TableViewModel VmsShop_All_TableViewModel { get; set; }

        public sShop_All_TableView()
        {
            // GlobalInstance hands the same view model to every caller, so its items and selection
            // outlive this page.
            VmsShop_All_TableViewModel = DependencyService.Get<sShop_All_TableViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            // Because the instance is shared, each newly built page resets its command to NORMAL
            // before binding to it.
            VmsShop_All_TableViewModel.Command = "NORMAL";
            BindingContext = this.VmsShop_All_TableViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Each row view carries its sShop_T_Table item as its binding context.
            var item = (sShop_T_Table)((View)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // All serves as a loop here: the lambda always returns true, so it never stops
                    // early and every item is reset.
                    VmsShop_All_TableViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmsShop_All_TableViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmsShop_All_TableViewModel.SelectedItem = item;
                    // The pressed item needs a match by Id in Items, and the first match is
                    // marked.
                    VmsShop_All_TableViewModel.Items.Where(c => c.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmsShop_All_TableViewModel.Items.Where(c => c.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    break;
                case GestureType.Tap:
                    // For example, tapping row A selects it, and tapping A again takes the else
                    // branch, which leaves no row selected.
                    if (VmsShop_All_TableViewModel.SelectedItem != item)
                    {
                        VmsShop_All_TableViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_TableViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmsShop_All_TableViewModel.SelectedItem = item;
                        VmsShop_All_TableViewModel.Items.Where(c => c.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_All_TableViewModel.Items.Where(c => c.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    }
                    else
                    {
                        VmsShop_All_TableViewModel.SelectedItem = null;
                        VmsShop_All_TableViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmsShop_All_TableViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
             }
        }
    }
}
