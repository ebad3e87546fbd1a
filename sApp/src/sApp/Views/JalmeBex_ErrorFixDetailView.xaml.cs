/*
 * A Xamarin.Forms page, shown without a navigation bar, that binds to a view model fetched from
 * DependencyService. The view model is stored so the tap handler can use it. Tapping a part tile
 * makes it the single highlighted selection, and tapping the selected tile again clears all
 * highlights and the selection.
 */
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using StackLayout = Xamarin.Forms.StackLayout;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixDetailView : ContentPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }

        public JalmeBex_ErrorFixDetailView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        public JalmeBex_ErrorFixDetailView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        public JalmeBex_ErrorFixDetailView(JalmeBex_T_ErrorFix _errorfix)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            // Set before BindingContext is assigned, so the bindings first evaluate with this item
            // already in place.
            VmJalmeBex_ErrorFixViewModel.SelectedHistoryItem = _errorfix;
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // Both casts throw InvalidCastException unless the sender is a GesturesContentView
            // whose BindingContext is a JalmeBex_T_ProductPartOnKind.
            var border = (GesturesContentView) sender;
            var item = (JalmeBex_T_ProductPartOnKind) border.BindingContext;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    if (VmJalmeBex_ErrorFixViewModel.SelectedProductPartOnKind != item)
                    {
                        // All is used as a loop here: the lambda always returns true, so every
                        // item is reset to white with its extra content hidden.
                        VmJalmeBex_ErrorFixViewModel.ProductPartOnKindItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });

                        VmJalmeBex_ErrorFixViewModel.SelectedProductPartOnKind = item;

                        // FirstOrDefault stops at the first item whose lambda returns true, so
                        // only the first item with the tapped part code is highlighted. If none
                        // match, nothing is highlighted.
                        VmJalmeBex_ErrorFixViewModel.ProductPartOnKindItems.Where(s =>
                            s.ProductPartCode == item.ProductPartCode).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";
                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        // A second tap on the already selected tile deselects it and resets every
                        // item.
                        VmJalmeBex_ErrorFixViewModel.SelectedProductPartOnKind = null;
                        VmJalmeBex_ErrorFixViewModel.ProductPartOnKindItems.All(c =>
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
