/*
 * Builds a Xamarin.Forms page with its navigation bar hidden, bound to a view model fetched from
 * DependencyService. Gestures on list rows drive a one-row selection in that view model: the
 * chosen row is stored as SelectedItem, shown with its extra details and highlighted, while every
 * other row is reset.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using elviZo.ViewModels;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_UserView : ContentPage
    {
        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }

        public JalmeBex_UserView()
        {
            // DependencyService.Get returns a global instance by default, so every page built here
            // shares one view model and its selection.
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_UserViewModel;
        }

        public JalmeBex_UserView(string _pagetitle)
        {
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // The title is set on that shared view model, so it also changes for any other page
            // bound to it.
            VmJalmeBex_UserViewModel.PageTitle = _pagetitle;

            BindingContext = VmJalmeBex_UserViewModel;
        }


        /// <summary>
        /// The sender's BindingContext is the user item its row shows. A long press always selects
        /// that row; a single tap selects it, or clears the selection when it is already selected.
        /// </summary>
        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var grid = (GesturesContentView)sender;

            var item = (JalmeBex_T_User)grid.BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    // All stops at the first false, so returning true makes it visit every item,
                    // resetting each row's extras and colour.
                    VmJalmeBex_UserViewModel.Items.All((arg) => { arg.IsDisplayExtra = false; return true; });
                    VmJalmeBex_UserViewModel.Items.All((arg) => { arg.ChosenColor = "White"; return true; });

                    VmJalmeBex_UserViewModel.SelectedItem = item;

                    // The row is marked by finding the entry in Items with the same Id, not by
                    // changing the tapped object directly.
                    VmJalmeBex_UserViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_UserViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                    break;
                case GestureType.SingleTap:

                    if (VmJalmeBex_UserViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_UserViewModel.Items.All((arg) => { arg.IsDisplayExtra = false; return true; });
                        VmJalmeBex_UserViewModel.Items.All((arg) => { arg.ChosenColor = "White"; return true; });

                        VmJalmeBex_UserViewModel.SelectedItem = item;

                        VmJalmeBex_UserViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_UserViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_UserViewModel.SelectedItem = null;
                        VmJalmeBex_UserViewModel.Items.All((arg) => { arg.IsDisplayExtra = false; return true; });
                        VmJalmeBex_UserViewModel.Items.All((arg) => { arg.ChosenColor = "White"; return true; });
                    }

                    break;
            }
        }
    }
}
