/*
 * Builds a page with its navigation bar hidden, bound to the product setup view model that
 * DependencyService returns. Single taps on part and material rows toggle a selection in that view
 * model. Each constructor fetches the view model and sets it as BindingContext, and some also seed
 * SelectedItem and IsLoadForEditOutside. Each tap handler reads the tapped row's BindingContext.
 * It then either selects that row, resetting every row to White and highlighting the row with the
 * matching Id in Wheat, or clears the selection and all highlights when the row is already
 * selected.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

using sApp.Models;
using sApp.CustomRenderer;
using sApp.Views;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductSetupEditView : ContentPage
    {
        /// <summary>
        /// Holds the same object as BindingContext; the tap handlers read and write selection state
        /// through this property.
        /// </summary>
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }

        public JalmeBex_ProductSetupEditView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a global instance by default, so selection state set
            // here stays in the view model after the page closes and is seen by any other page
            // that fetches it.
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();
            BindingContext = VmJalmeBex_ProductSetupViewModel;
        }



          public JalmeBex_ProductSetupEditView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
           

            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();

            BindingContext = VmJalmeBex_ProductSetupViewModel;
           
        }



        public JalmeBex_ProductSetupEditView(JalmeBex_T_Tag tag)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();

            BindingContext = VmJalmeBex_ProductSetupViewModel;
            // Because the view model instance is shared, this replaces any SelectedItem that an
            // earlier page left behind.
            VmJalmeBex_ProductSetupViewModel.SelectedItem = tag;
      
        }

        public JalmeBex_ProductSetupEditView(JalmeBex_T_Tag tag,bool _iseditforoutside)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
          
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();

            BindingContext = VmJalmeBex_ProductSetupViewModel; 
            VmJalmeBex_ProductSetupViewModel.SelectedItem = tag;
            // Set after SelectedItem, on the same shared view model; the flag itself is only read
            // inside the view model.
            VmJalmeBex_ProductSetupViewModel.IsLoadForEditOutside = _iseditforoutside;
        }



        /// <summary>
        /// Toggles the selected part on a single tap; any other gesture type falls through the
        /// switch and changes nothing.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an JalmeBex_T_ProductPartOnKind; any other type
            // makes this cast throw.
            JalmeBex_T_ProductPartOnKind NewSelectedProductPartOnKind = (JalmeBex_T_ProductPartOnKind)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:

                    // != compares by reference unless the model type overloads it, so a different
                    // object with the same Id counts as a new selection.
                    if (VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind != NewSelectedProductPartOnKind)
                    {
                        // All is used only for its side effect: the lambda returns true, so All
                        // never stops early and every row is reset.
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind = NewSelectedProductPartOnKind;
                        // Highlights only the first row whose Id matches, because FirstOrDefault
                        // stops at the first true result; duplicate Ids leave later rows White.
                        // With no match, every row stays White although the selection is still
                        // set. Example: with rows 1, 2 and 3 and row 1 selected, tapping row 2
                        // resets all rows, selects row 2 and paints it Wheat.
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Where(s => s.Id == NewSelectedProductPartOnKind.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });
                     
                    }
                    else
                    {
                        // Tapping the already selected row deselects it: the selection becomes
                        // null and every row returns to White with its extras hidden.
                        VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind = null;
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                    }
                    break;
            }
        }


        /// <summary>
        /// Same toggle as the part handler, applied to the material rows and
        /// SelectedProductMaterialOnKind.
        /// </summary>
        private void GesturesContentView2_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an JalmeBex_T_ProductMaterialOnKind; any other type
            // makes this cast throw.
            JalmeBex_T_ProductMaterialOnKind NewSelectedProductMaterialOnKind = (JalmeBex_T_ProductMaterialOnKind)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:

                    if (VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind != NewSelectedProductMaterialOnKind)
                    {
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind = NewSelectedProductMaterialOnKind;
                        // The reset above must run before this highlight; in the reverse order the
                        // reset would wipe out the new highlight.
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Where(s => s.Id == NewSelectedProductMaterialOnKind.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });

                    }
                    else
                    {
                        VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind = null;
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                    }
                    break;
            }
        }



        /// <summary>
        /// Repeats the part toggle for another gesture source. It writes the same
        /// SelectedProductPartOnKind, so tapping a row from either source deselects it if the other
        /// source selected it.
        /// </summary>
        private void ProductPartOnTag_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The cast throws if the tapped view is bound to anything other than a
            // JalmeBex_T_ProductPartOnKind.
            JalmeBex_T_ProductPartOnKind ProductPartOnTag = (JalmeBex_T_ProductPartOnKind)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:

                    if (VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind != ProductPartOnTag)
                    {
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind = ProductPartOnTag;
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Where(s => s.Id == ProductPartOnTag.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });

                    }
                    else
                    {
                        VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind = null;
                        VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                    }
                    break;
            }
        }

        /// <summary>
        /// Material counterpart of ProductPartOnTag_GestureRecognized; it shares
        /// SelectedProductMaterialOnKind with GesturesContentView2_GestureRecognized.
        /// </summary>
        private void ProdutMaterialOnTag_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            JalmeBex_T_ProductMaterialOnKind ProductMaterialOnTag = (JalmeBex_T_ProductMaterialOnKind)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.SingleTap:

                    if (VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind != ProductMaterialOnTag)
                    {
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind = ProductMaterialOnTag;
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Where(s => s.Id == ProductMaterialOnTag.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });

                    }
                    else
                    {
                        VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind = null;
                        // On an empty collection All runs no lambda, so deselecting only clears
                        // the selection.
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                    }
                    break;
            }
        }
    }
}
