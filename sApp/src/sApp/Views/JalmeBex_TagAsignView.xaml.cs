/*
 * Code-behind for a page that binds a view model taken from the dependency service and handles
 * taps on a list of product parts. Each constructor hides the navigation bar, builds the XAML and
 * uses the same view model as its binding context. Tapping an item makes it the selection, marks
 * it with a colour and shows its extra content; tapping the selected item again clears the
 * selection and resets every item.
 */
using Rg.Plugins.Popup.Services;
using sApp.CustomRenderer;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using System.Dynamic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Microsoft.WindowsAzure.Storage.Blob;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using Plugin.Media;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.BadgeView;

namespace sApp.Views
{
        [XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class JalmeBex_TagAsignView : ContentPage
        {
                public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { set; get; }

                public JalmeBex_TagAsignView()
                {
                        NavigationPage.SetHasNavigationBar(this, false);
                        InitializeComponent();

                        // DependencyService.Get returns a shared global instance by default, so
                        // selection and flags on this view model persist between pages built from
                        // it.
                        VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
                        BindingContext = VmJalmeBex_TagAsignViewModel;

                }
                public JalmeBex_TagAsignView(string abc)
                {
                        NavigationPage.SetHasNavigationBar(this, false);
                        InitializeComponent();

                        VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
                        BindingContext = VmJalmeBex_TagAsignViewModel;

                }

                public JalmeBex_TagAsignView(Boolean _isshowclosebutton)
                {
                        NavigationPage.SetHasNavigationBar(this, false);
                        InitializeComponent();
                        VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
                        // Set before BindingContext so bindings read the flag on their first
                        // evaluation; the other constructors leave whatever value the shared view
                        // model already holds.
                        VmJalmeBex_TagAsignViewModel.IsShowCloseButton = _isshowclosebutton;
                        BindingContext = VmJalmeBex_TagAsignViewModel;
                }

                private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
                {
                        // Cast throws if the tapped view's BindingContext is not an
                        // JalmeBex_T_ProductPartOnKind.
                        var item = (JalmeBex_T_ProductPartOnKind)((GesturesContentView)sender).BindingContext;
                        // Only taps are handled; any other gesture type falls through the switch
                        // and changes nothing.
                        switch (e.GestureType)
                        {
                                case GestureType.Tap:

                                        // Tapping the item that is already selected takes the else
                                        // branch and deselects it.
                                        if (VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind != item)
                                        {

                                                // All is used as a loop: because the lambda always
                                                // returns true, every item is visited and reset
                                                // before the new selection is marked.
                                                VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.All(c =>
                                                {
                                                        c.IsDisplayExtra = false;
                                                        c.ChosenColor = "White";
                                                        return true;
                                                });
                                                VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind = item;
                                                // FirstOrDefault stops at the first item the lambda
                                                // accepts, so if two items share an Id, say 5, only
                                                // the first one is coloured Wheat and shows its
                                                // extra content.
                                                VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                {
                                                        c.ChosenColor = "Wheat";
                                                        c.IsDisplayExtra = true;
                                                        return true;
                                                });
                                        }
                                        else
                                        {
                                                // Clearing the selection first and then resetting
                                                // all items leaves no item highlighted.
                                                VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind = null;

                                                VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.All(c =>
                                                {
                                                        c.ChosenColor = "White";
                                                        c.IsDisplayExtra = false;
                                                        return true;
                                                });
                                        }

                                        break;
                        }


                }

                private void GesturesContentView2_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
                {

                }
        }
}
