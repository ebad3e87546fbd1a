/*
 * Hosts a page bound to a view model taken from DependencyService, where tapping a product part
 * row toggles a single highlighted selection. Each tap resolves the row's bound item, then clears
 * or moves the "Wheat" highlight and the extra display across the view model's item list, keeping
 * SelectedProductPartOnKind in step.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using sApp.ViewModels;
using System.Data;
using XLabs.Ioc;
using XLabs;
using System.Dynamic;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_TagCheckView : ContentPage
    {
        /// <summary>
        /// GlobalInstance asks DependencyService for its shared instance, so both constructors bind
        /// pages to the same view model and its selection state.
        /// </summary>
        public JalmeBex_Client_TagCheckViewModel VmJalmeBex_Client_TagCheckViewModel { get; set; }

        public JalmeBex_Client_TagCheckView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_Client_TagCheckViewModel = DependencyService.Get<JalmeBex_Client_TagCheckViewModel>(DependencyFetchTarget.GlobalInstance);
            BindingContext = VmJalmeBex_Client_TagCheckViewModel;
        }
        public JalmeBex_Client_TagCheckView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_Client_TagCheckViewModel = DependencyService.Get<JalmeBex_Client_TagCheckViewModel>(DependencyFetchTarget.GlobalInstance);
            BindingContext = VmJalmeBex_Client_TagCheckViewModel;

        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var MyControl = (XLabs.Forms.Controls.GesturesContentView)sender;
            // The cast throws if a tapped view's binding context is not an
            // JalmeBex_T_ProductPartOnKind.
            var MyOrder = (JalmeBex_T_ProductPartOnKind)MyControl.BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:

                    break;

                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    break;


                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // Tapping a different row moves the selection to it; tapping the selected row
                    // again clears the selection.
                    if (VmJalmeBex_Client_TagCheckViewModel.SelectedProductPartOnKind != MyOrder)
                    {
                        // All stops at the first false result, so the lambda returns true to reach
                        // and reset every item.
                        VmJalmeBex_Client_TagCheckViewModel.ProductPartOnKindItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_Client_TagCheckViewModel.SelectedProductPartOnKind = MyOrder;
                        // FirstOrDefault stops at the first item the lambda accepts, so only the
                        // first item with a matching ProductPartCode gets highlighted, even if
                        // other items share that code.
                        VmJalmeBex_Client_TagCheckViewModel.ProductPartOnKindItems.Where(s => s.ProductPartCode == MyOrder.ProductPartCode).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";
                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        // Clears the selection so the next tap on this row counts as a new
                        // selection.
                        VmJalmeBex_Client_TagCheckViewModel.SelectedProductPartOnKind = null;
                        VmJalmeBex_Client_TagCheckViewModel.ProductPartOnKindItems.All(c =>
                        {
                            c.ChosenColor = "White";
                            c.IsDisplayExtra = false;
                            return true;
                        });
                    }
                    break;

                default:
                    break;
            }

        }

    }
}
