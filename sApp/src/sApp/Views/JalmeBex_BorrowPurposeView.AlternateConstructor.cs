/*
 * Shows a list of borrow purposes and highlights one chosen entry. The constructor takes its view
 * model from the Xamarin DependencyService and binds the page to it, so the XAML bindings and the
 * gesture handler share that one instance. Tapping or long-pressing an entry's gesture view reads
 * the entry from that view's binding context. It then resets every entry's expanded state and
 * colour and marks the chosen one. A single tap on the entry that is already selected clears the
 * selection instead.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_BorrowPurposeView : ContentPage
    {
        public JalmeBex_BorrowPurposeViewModel VmJalmeBex_BorrowPurposeViewModel { get; set; }

        public JalmeBex_BorrowPurposeView()
        {
            VmJalmeBex_BorrowPurposeViewModel = DependencyService.Get<JalmeBex_BorrowPurposeViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_BorrowPurposeViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (Models.JalmeBex_T_BorrowPurpose)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        // A tap on entry A selects A when nothing or another entry is selected.
                        // Tapping A again sets SelectedItem to null and leaves every entry
                        // collapsed and White.
                        if (VmJalmeBex_BorrowPurposeViewModel.SelectedItem != (Models.JalmeBex_T_BorrowPurpose)item)
                        {
                            // All is used only to visit each entry. The lambda returns true so All
                            // never stops early and every entry is reset.
                            VmJalmeBex_BorrowPurposeViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_BorrowPurposeViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                            VmJalmeBex_BorrowPurposeViewModel.SelectedItem = item;
                            VmJalmeBex_BorrowPurposeViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_BorrowPurposeViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        }
                        else
                        {
                            VmJalmeBex_BorrowPurposeViewModel.SelectedItem = null;

                            VmJalmeBex_BorrowPurposeViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_BorrowPurposeViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        }
                    }
                    break;

                // A long press always selects the pressed entry, even one that is already
                // selected, so it never clears the selection.
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        VmJalmeBex_BorrowPurposeViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_BorrowPurposeViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_BorrowPurposeViewModel.SelectedItem = item;
                        VmJalmeBex_BorrowPurposeViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_BorrowPurposeViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    break;
            }
        }
    }
}
