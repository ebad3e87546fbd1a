/*
 * Shows a page bound to the JalmeBex_ErrorFixViewModel obtained from DependencyService, whose
 * detail items are shown in gesture views. A long press on an item that is not selected resets
 * every item, then marks the pressed one as selected, colours it "Wheat" and shows its extra
 * content. A long press on the selected item clears the selection and resets all items to "White".
 */
using System.Linq;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixOnPersonView : ContentPage
    {
        /// <summary>
        /// Both constructors set this from DependencyService and make it the binding context; the
        /// gesture handler reads and changes its selection and items.
        /// </summary>
        public sApp.ViewModels.JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }

        public JalmeBex_ErrorFixOnPersonView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<ViewModels.JalmeBex_ErrorFixViewModel>();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        /// <summary>
        /// The string argument is ignored; this builds the same page as the parameterless
        /// constructor.
        /// </summary>
        public JalmeBex_ErrorFixOnPersonView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<ViewModels.JalmeBex_ErrorFixViewModel>();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        void ErroFixDetail_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            GesturesContentView view = (GesturesContentView)sender;

            // Each gesture view is bound to one JalmeBex_T_ErrorFixDetail; any other binding context
            // throws here.
            JalmeBex_T_ErrorFixDetail selectedItem = (JalmeBex_T_ErrorFixDetail)view.BindingContext;
            // Only LongPress is handled; other gesture types do nothing.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    if (VmJalmeBex_ErrorFixViewModel.SelectedErrorFixDetail != selectedItem)
                    {
                        // All is used only for its side effects: the lambda returns true, so All
                        // never stops early and every item is reset.
                        VmJalmeBex_ErrorFixViewModel.ErrorFixDetailItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_ErrorFixViewModel.SelectedErrorFixDetail = selectedItem;
                        // FirstOrDefault stops at the first match because the lambda returns true,
                        // so only one item with this Id is highlighted.
                        VmJalmeBex_ErrorFixViewModel.ErrorFixDetailItems.Where(s => s.Id == selectedItem.Id).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";
                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        VmJalmeBex_ErrorFixViewModel.SelectedErrorFixDetail = null;
                        VmJalmeBex_ErrorFixViewModel.ErrorFixDetailItems.All(c =>
                        {
                            c.ChosenColor = "White";
                            c.IsDisplayExtra = false;
                            return true;
                        });
                    }
                    break;
            }
        }
    }
}
