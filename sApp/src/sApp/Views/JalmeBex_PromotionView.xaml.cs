/*
 * Shows a promotions list page bound to a view model resolved through DependencyService, and turns
 * a long press on a promotion row into a selection toggle. The gesture handler finds the pressed
 * row's item in the view model's Items by Id, then flips its extra-display flag and sets the
 * matching checkbox icon and color.
 */
using Syncfusion.SfPicker.XForms;
using System;
using System.Linq;
using sApp.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.ViewModels;
using sApp.Models;
using ZXing.Net.Mobile.Forms;
using System.Collections.Concurrent;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Plugin.Media.Abstractions;
using Plugin.Media;
using sApp.Favorite;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace sApp.Views
{
    public partial class JalmeBex_PromotionView : ContentPage
    {
        public JalmeBex_PromotionViewModel VmJalmeBex_PromotionViewModel { get; set; }

        public JalmeBex_PromotionView()
        {
            // Any exception from resolving the view model or loading the XAML is caught and
            // discarded, so the page still opens, possibly without its binding context.
            try
            {
                VmJalmeBex_PromotionViewModel = DependencyService.Get<JalmeBex_PromotionViewModel>();
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                BindingContext = VmJalmeBex_PromotionViewModel;
            }
            catch (Exception ex)
            {

            }
        }
        [Obsolete]
        void PromtionListView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender must be a GesturesContentView bound to an JalmeBex_T_Promotion; any other
            // sender or context makes this cast throw.
            var model = (JalmeBex_T_Promotion)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // The predicate toggles IsDisplayExtra on the first item with a matching Id
                    // and returns true, so that item becomes SelectedItem. For example, a hidden
                    // item becomes shown, with a checked box and Wheat color. If no Id matches,
                    // SelectedItem becomes null.
                    VmJalmeBex_PromotionViewModel.SelectedItem = VmJalmeBex_PromotionViewModel.Items.Where(x => x.Id == model.Id).FirstOrDefault(c =>
                    {
                        c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "Wheat";
                        }
                        else
                        {
                            c.ChosenCaption = IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                    break;
                // Taps fall through to break and change nothing.
                case GestureType.SingleTap:
                case GestureType.DoubleTap:
                default:
                    break;
            }

        }
        void PromotionDetailListView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
