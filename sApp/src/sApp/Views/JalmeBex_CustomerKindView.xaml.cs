/*
 * Lists customer kinds bound to a view model taken from DependencyService, and turns gestures on
 * each row into one highlighted selection. A double tap always selects the touched row. A long
 * press selects the row, or clears the selection if that row is already selected. To highlight a
 * row, every item's IsDisplayExtra and ChosenColor is reset, then set on the item with the
 * matching Id.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CustomerKindView : ContentPage
    {
        public JalmeBex_CustomerKindViewModel VmJalmeBex_CustomerKindViewModel { get; set; }
        public JalmeBex_CustomerKindView()
        {
            // The view model is fetched before InitializeComponent and set as BindingContext
            // afterwards, so the page's bindings resolve against this instance.
            this.VmJalmeBex_CustomerKindViewModel = DependencyService.Get<JalmeBex_CustomerKindViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_CustomerKindViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Each row's gesture view carries its own item as BindingContext, so this cast gives
            // the customer kind that was touched.
            JalmeBex_T_CustomerKind item = (JalmeBex_T_CustomerKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    // All is used here only to run the lambda on every item. The lambda returns
                    // true, so All never stops early.
                    VmJalmeBex_CustomerKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                    VmJalmeBex_CustomerKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    VmJalmeBex_CustomerKindViewModel.SelectedItem = item;
                    // The flag is set on the entry in Items whose Id matches the touched item.
                    VmJalmeBex_CustomerKindViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmJalmeBex_CustomerKindViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    break;
                // A single tap changes nothing.
                case XLabs.Forms.Controls.GestureType.Tap:

                    break;
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // For example, a long press on A selects and highlights A, and a second long
                    // press on A sets SelectedItem to null and clears all highlights.
                    if (VmJalmeBex_CustomerKindViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_CustomerKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_CustomerKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_CustomerKindViewModel.SelectedItem = item;
                        VmJalmeBex_CustomerKindViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_CustomerKindViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_CustomerKindViewModel.SelectedItem = null;
                        VmJalmeBex_CustomerKindViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_CustomerKindViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
