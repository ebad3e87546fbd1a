/*
 * A Xamarin.Forms page that shows sample-print items and keeps at most one of them selected. The
 * view model comes from DependencyService and becomes the page's BindingContext. The page also
 * hides the navigation bar. Tap gestures on a row toggle the selection through the view model's
 * SelectedItem, while each item's ChosenColor and IsDisplayExtra values carry the highlight and
 * the extra detail.
 */
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("App\\mimeMex\\C.Org\\Views\\D.Service\\H.SamplePrint\\JalmeBex_SamplePrintView.xaml")]
	public partial class JalmeBex_SamplePrintView : ContentPage
	{
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private JalmeBex_SamplePrintViewModel printSampleVM;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Grid stkGroupHeight;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Syncfusion.ListView.XForms.SfListView SamplePrintListView;

        public JalmeBex_SamplePrintViewModel VmJalmeBex_SamplePrintViewModel { get; set; }

        public JalmeBex_SamplePrintView()
        {
            try
            {
                // The view model is resolved before InitializeComponent builds the controls, and
                // it is assigned as BindingContext only after they exist.
                VmJalmeBex_SamplePrintViewModel = DependencyService.Get<JalmeBex_SamplePrintViewModel>();
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                BindingContext = VmJalmeBex_SamplePrintViewModel;
            }
            catch (Exception ex)
            {
            }
        }
        public JalmeBex_SamplePrintView(string title)
        {
            try
            {
                // This constructor runs the same steps as the parameterless one.
                VmJalmeBex_SamplePrintViewModel = DependencyService.Get<JalmeBex_SamplePrintViewModel>();
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                BindingContext = VmJalmeBex_SamplePrintViewModel;
            }
            catch (Exception ex)
            {
            }
        }

        private void SamplePrintListView_GestureRecognized(object sender, GestureResult e)
        {
            // Each row's BindingContext is expected to be a JalmeBex_T_SamplePrint; any other type
            // makes this cast throw.
            var item = (JalmeBex_T_SamplePrint)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.Tap:
                    {
                        // The comparison is by reference, so tapping a different row starts a new
                        // selection.
                        if (VmJalmeBex_SamplePrintViewModel.SelectedItem != item)
                        {
                            // All is used only for its side effect, and the lambda returns true so
                            // every item is visited and reset to unselected.
                            VmJalmeBex_SamplePrintViewModel.Items.All(c =>
                            {
                                c.IsDisplayExtra = false;
                                c.ChosenColor = "White";
                                return true;
                            });
                            VmJalmeBex_SamplePrintViewModel.SelectedItem = item;
                            // FirstOrDefault stops at the first item with a matching Id. With two
                            // items of Id 5, only the first one is highlighted.
                            VmJalmeBex_SamplePrintViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                            {
                                c.ChosenColor = "Wheat";
                                c.IsDisplayExtra = true;
                                return true;
                            });
                        }
                        else
                        {
                            // Tapping the selected row again clears the selection and resets every
                            // item.
                            VmJalmeBex_SamplePrintViewModel.SelectedItem = null;
                            VmJalmeBex_SamplePrintViewModel.Items.All(c =>
                            {
                                c.ChosenColor = "White";
                                c.IsDisplayExtra = false;
                                return true;
                            });
                        }
                    }
                    break;
                // Gestures other than a tap are ignored.
                default:
                    break;
            }   
        }

    }
}
