/*
 * Page that takes its view model from DependencyService and binds to it, then toggles which
 * product-part item is selected when one is tapped. The selection lives in the view model, and
 * each item is highlighted through its ChosenColor and IsDisplayExtra values.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using XLabs.Forms.Controls;
using XLabs;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Mvvm;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TagCheckView : ContentPage
    {
        public JalmeBex_TagCheckViewModel VmJalmeBex_TagCheckViewModel { get; set; }

        public JalmeBex_TagCheckView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a global instance by default, so every instance of
            // this page shares one view model and its selection.
            VmJalmeBex_TagCheckViewModel = DependencyService.Get<JalmeBex_TagCheckViewModel>();
            BindingContext = VmJalmeBex_TagCheckViewModel;
        }

        public JalmeBex_TagCheckView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TagCheckViewModel = DependencyService.Get<JalmeBex_TagCheckViewModel>();
            BindingContext = VmJalmeBex_TagCheckViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped view's BindingContext must be an JalmeBex_T_ProductPartOnKind, or this cast
            // throws.
            var item = (JalmeBex_T_ProductPartOnKind)((GesturesContentView)sender).BindingContext;
            // Only a single tap changes anything; any other gesture is ignored.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        if (VmJalmeBex_TagCheckViewModel.SelectedProductPartOnKind != item)
                        {
                            // All is used for its side effect: the lambda returns true, so every
                            // item is reset before the new one is highlighted.
                            VmJalmeBex_TagCheckViewModel.ProductPartOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                            VmJalmeBex_TagCheckViewModel.SelectedProductPartOnKind = item;
                            // FirstOrDefault stops at the first match, so if two items share a
                            // ProductPartCode, only the earlier one is highlighted, even when the
                            // later one was tapped.
                            VmJalmeBex_TagCheckViewModel.ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });
                        }
                        else
                        {
                            // Tapping the item that is already selected clears the selection and
                            // un-highlights every item.
                            VmJalmeBex_TagCheckViewModel.SelectedProductPartOnKind = null;
                            VmJalmeBex_TagCheckViewModel.ProductPartOnKindItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });

                        }
                    }
                    break;
            }
        }



    }
}
