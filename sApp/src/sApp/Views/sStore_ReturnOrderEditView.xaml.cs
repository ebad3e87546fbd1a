/*
 * Page for editing a return order, bound to a shared view model obtained from the
 * DependencyService. Single-tapping a detail row toggles that row's selection state and makes it
 * the view model's selected detail item.
 */
using Newtonsoft.Json;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XlsIO;
using Plugin.Media;
using ZXing;
using XLabs.Forms.Controls;
using System.Net.NetworkInformation;
using XLabs.Forms.Behaviors;


namespace sApp.Views
{
    public partial class sStore_ReturnOrderEditView : ContentPage
    {
        public sStore_ReturnOrderViewModel VmsStore_ReturnOrderViewModel { get; set; }

        public sStore_ReturnOrderEditView(string command_)
        {
            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The binding context is assigned after InitializeComponent, once the XAML-defined
            // elements exist.
            this.BindingContext = VmsStore_ReturnOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The sender's binding context must be a detail row; any other type makes this cast
            // throw.
            var _item = (sApp.Models.sStore_T_ReturnOrderDetailEx)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The toggle runs inside the Where predicate, so it happens only while
                    // FirstOrDefault enumerates; because the predicate always returns true,
                    // enumeration stops at the first row with a matching Id, and only that row is
                    // toggled.
                    VmsStore_ReturnOrderViewModel.SelectedDetailItem = (VmsStore_ReturnOrderViewModel.DetailItems.Where(x => x.Id == _item.Id)
                        .Where(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra; if (c.IsDisplayExtra == true)
                        {
                            // Selecting a row whose quantity is 0 raises it to 1; deselecting
                            // leaves the quantity unchanged.
                            if (c.Quantity == 0) { c.Quantity = 1; }
                            c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Azure";
                        }
                        else
                        {
                            c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        } return true;
                    })).FirstOrDefault();
                    break;
                // Double taps and long presses are ignored.
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;
                default:
                    break;
            }
        }



    }
}
