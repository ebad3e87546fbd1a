/*
 * Builds a page without a navigation bar whose bindings come from a view model resolved through
 * DependencyService. Long presses on part or material tags toggle a single selection on that view
 * model. Selecting a tag clears every item in its list to White with extras hidden, then marks the
 * matching item Wheat with extras shown. Long-pressing the already selected tag clears the
 * selection and resets the whole list.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using elviZo.ViewModels;
using elviZo.Models;

namespace sApp.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductSetupView : ContentPage
    {
      
        /// <summary>
        /// Shared with the gesture handlers below, which read and write its selection properties
        /// and item lists; it is set once in either constructor.
        /// </summary>
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }

        public JalmeBex_ProductSetupView()
        {
            // Set before InitializeComponent so that the page is already marked as having no bar
            // when the XAML is loaded.
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Whatever instance DependencyService returns becomes the binding context, so XAML
            // bindings and these handlers work on the same object.
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();

            BindingContext = VmJalmeBex_ProductSetupViewModel;

        }

        public JalmeBex_ProductSetupView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();

            BindingContext = VmJalmeBex_ProductSetupViewModel;

        }

        //View click Design
        void ProductPartOnTag_GestureRecognized(object sender, GestureResult e)
        {
            // The tapped view's BindingContext is the bound item; the cast throws if the sender or
            // its context has another type.
            var selectedItem = (JalmeBex_T_ProductPartOnKind)((GesturesContentView)sender).BindingContext;
            // Only LongPress is handled; any other gesture type falls through and leaves the
            // selection unchanged.
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // Handle Long Press
                    if (VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind != selectedItem)
                    {
                        // All is used to visit every item: because the lambda always returns true,
                        // All never stops early.
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind = selectedItem;

                        // Marks only the first item whose Id equals the selected one, so if two
                        // items share an Id, only the first of them is highlighted.
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Where(s => s.Id == selectedItem.Id).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";

                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        // Pressing the selected tag again deselects it, so a second long press
                        // reverses the first.
                        VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind = null;
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.All(c =>
                        {
                            c.ChosenColor = "White";
                            c.IsDisplayExtra = false;
                            return true;
                        });
                    }
                    break;
            }
        }

        void ProdutMaterialOnTag_GestureRecognized(object sender, GestureResult e)
        {
            // Mirrors the part handler, but works on the material items and the material
            // selection.
            var selectedItem = (JalmeBex_T_ProductMaterialOnKind)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // Handle Long Press
                    if (VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind != selectedItem)
                    {
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind = selectedItem;

                        // As with parts, the lambda returning true makes FirstOrDefault stop at
                        // the first item with a matching Id.
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Where(s => s.Id == selectedItem.Id).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";

                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind = null;
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.All(c =>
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
