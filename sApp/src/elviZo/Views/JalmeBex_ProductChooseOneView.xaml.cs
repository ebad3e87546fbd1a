/*
 * Code-behind for a product picker page whose state all lives in a view model obtained from
 * DependencyService, with no navigation bar shown. Each constructor optionally writes the caller
 * tag and product kind and model ids into that view model before binding to it. Double tap and
 * long press on a product row then change the Items collection directly. Double tap leaves a
 * single product marked, long press toggles one product in or out of a multi-selection, and both
 * keep AddCartQuantity equal to the total Quantity of the marked items.
 */
using System;
using System.Linq;
using elviZo.Models;
using elviZo.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductChooseOneView : ContentPage
    {
        /// <summary>
        /// With the default fetch target, DependencyService returns a shared instance, so each page
        /// built by these constructors works on the same view model and its items.
        /// </summary>
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_ProductChooseOneView ()
        {
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            // BindingContext is assigned last in each constructor, so bindings read the view model
            // only after any caller values are in place.
            BindingContext = VmJalmeBex_ProductViewModel;
        }

        public JalmeBex_ProductChooseOneView(string _callFrom)
        {
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductViewModel.CallFrom = _callFrom;
            BindingContext = VmJalmeBex_ProductViewModel;
        }

        /// <summary>
        /// Both ids must be non-null, because the casts to Guid throw InvalidOperationException on
        /// a null value.
        /// </summary>
        public JalmeBex_ProductChooseOneView(string _callFrom, Guid? _idproductkind, Guid? _idproductmodel)
        {
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductViewModel.CallFrom = _callFrom;
            VmJalmeBex_ProductViewModel.ProductKind.Id = (Guid)_idproductkind;
            VmJalmeBex_ProductViewModel.ProductModel.Id = (Guid)_idproductmodel;
            BindingContext = VmJalmeBex_ProductViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender must be a GesturesContentView bound to a JalmeBex_T_Product, or the cast
            // throws.
            var item = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {               
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    {
                        // All is used only to visit every item: each lambda returns true, so no
                        // item is skipped. Other previously shown items lose their quantity and
                        // checkbox, and then every item is hidden.
                        VmJalmeBex_ProductViewModel.Items.All(c => { if (c.IsDisplayExtra == true && c.Id != item.Id) { c.QuantityEx = "0"; c.ChosenCaption = IconFont.CheckboxBlankOutline; } c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_ProductViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmJalmeBex_ProductViewModel.SelectedItem = item;
                        // After the reset, only the tapped product is shown and highlighted,
                        // keeping its own QuantityEx and caption.
                        VmJalmeBex_ProductViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat"; 
                        // The sum covers the shown items, which here are the rows with the tapped
                        // Id. For example, a tapped Quantity of 3 gives "3", which
                        // ConvertToVNNumber then formats.
                        VmJalmeBex_ProductViewModel.AddCartQuantity = VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        break;
                    }
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        VmJalmeBex_ProductViewModel.SelectedItem = VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault();
                        // If no row has this Id, SelectedItem is left null and nothing else
                        // changes.
                        if (VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault() == null)
                            break;
                        VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().IsDisplayExtra = !VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().IsDisplayExtra;
                        if(VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().IsDisplayExtra == true)
                        {
                            // A product checked with no quantity starts at "1,00". A product that
                            // already has a quantity keeps it, and the total is then not
                            // recomputed in this branch.
                            if(VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().QuantityEx == "0")
                            {
                                VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().QuantityEx = "1,00";
                                // Unlike double tap, this sum covers every checked product. For
                                // example, Quantities 2 and 3 give 5.
                                VmJalmeBex_ProductViewModel.AddCartQuantity = VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                            }
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = IconFont.CheckboxMarkedOutline;
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        } else
                        {
                            // Unchecking clears the quantity, and the total is recomputed over the
                            // products that are still checked.
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().QuantityEx = "0";
                            VmJalmeBex_ProductViewModel.AddCartQuantity = VmJalmeBex_ProductViewModel.Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenCaption = IconFont.CheckboxBlankOutline;
                            VmJalmeBex_ProductViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "White";
                        }

                        break;
                    }
            }
        }
    }
}
