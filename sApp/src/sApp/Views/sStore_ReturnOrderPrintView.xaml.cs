/*
 * Shows a printable return-order page bound to a view model fetched from DependencyService, so the
 * page works on the order state that service hands out. Tapping a detail row toggles that row's
 * selection, quantity and look, and makes it the selected detail. The print button captures the
 * drawn view as image bytes, saves them to the photo library and passes them to the view model to
 * print and save.
 */
using System;
using System.Linq;
using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Favorite;
using sApp.DependencyServices;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ReturnOrderPrintView : ContentPage
    {
        public sStore_ReturnOrderViewModel VmsStore_ReturnOrderViewModel { get; set; }

        public sStore_ReturnOrderPrintView()
        {
            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Set ViewModel tương ứng cho View
            BindingContext = VmsStore_ReturnOrderViewModel;
        }

        public sStore_ReturnOrderPrintView(string command_)
        {
            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set ViewModel tương ứng cho View
            BindingContext = VmsStore_ReturnOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped view's BindingContext must be a return-order detail item, or the cast
            // throws.
            var item = (sApp.Models.sStore_T_ReturnOrderDetailEx)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The FirstOrDefault predicate both toggles and returns true, so only the
                    // first detail with a matching Id is changed and becomes the selected item;
                    // with no match, nothing toggles and the selection becomes null.
                    VmsStore_ReturnOrderViewModel.SelectedDetailItem = VmsStore_ReturnOrderViewModel.DetailItems.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            // Selecting a row with quantity 0 raises it to 1, while deselecting
                            // leaves the quantity as it is.
                            if (c.Quantity == 0)
                                c.Quantity = 1;
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Azure";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                default:
                    break;
            }
        }

        void OnClicked_PrintAndSave(System.Object sender, System.EventArgs e)
        {
            // If no drawing handler is set, the ?. skips the capture. Otherwise the callback gets
            // the captured image bytes, saves them, then hands them to the view model.
            CaptureView.OnDrawing?.Invoke(imageContainer => { MemoryStream imageStream = new MemoryStream(imageContainer); DependencyService.Get<IPhotoLibrary>()
                .SavePhotoAsync(imageContainer, "Bradaria", "abc.png"); VmsStore_ReturnOrderViewModel.PrintAndSaveOrder(imageContainer); });
        }
    }
}
