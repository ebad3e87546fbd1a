/*
 * Shows a list of table areas bound to a view model taken from DependencyService, and turns
 * gestures on each row into a single selection. The code-behind keeps SelectedItem in step with
 * the item flags that the view draws, IsDisplayExtra and ChosenColor. Every change first resets
 * all items to White with no extra shown, then marks one item Wheat. A long press always selects.
 * A tap toggles.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using sApp.ViewModels;
using System.Net.Http;
using sApp.Models;
using XLabs.Forms.Controls;
using Corcav.Behaviors;

using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;
using System.Linq;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableAreaView : ContentPage
    {
        public JalmeBex_TableAreaViewModel VmJalmeBex_TableAreaViewModel {get; set;}

        public JalmeBex_TableAreaView()
        {
            // DependencyService.Get returns a shared global instance by default, so selection
            // state outlives this page.
            VmJalmeBex_TableAreaViewModel = DependencyService.Get<JalmeBex_TableAreaViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TableAreaViewModel;
        }

        void GesturesContentView_GestureRecognized(System.Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_TableArea)(sender as GesturesContentView).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // The lambda returns true so All never stops early and visits every item, like
                    // a ForEach.
                    VmJalmeBex_TableAreaViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_TableAreaViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                    VmJalmeBex_TableAreaViewModel.SelectedItem = item;
                    // The target is matched in Items by Id, not by reference to the row's own
                    // binding context.
                    VmJalmeBex_TableAreaViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_TableAreaViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                case GestureType.Tap:
                    // A reference comparison. Tapping A selects A, tapping A again clears the
                    // selection, and tapping B then moves the selection to B.
                    if(VmJalmeBex_TableAreaViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_TableAreaViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_TableAreaViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_TableAreaViewModel.SelectedItem = item;
                        VmJalmeBex_TableAreaViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_TableAreaViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_TableAreaViewModel.SelectedItem = null;
                        VmJalmeBex_TableAreaViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_TableAreaViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;

            }


        }
    }


}
