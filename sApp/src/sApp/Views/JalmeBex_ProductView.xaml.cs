/*
 * Code-behind for a product page that resolves its view model from DependencyService, binds to it,
 * and turns gestures on product rows into single selection. A long press always selects the
 * touched product, while a single tap toggles it. Either way every row in Items is first reset to
 * white with a blank checkbox, and the chosen row is then marked Wheat with a checked box and its
 * extra content shown.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

using sApp.Models;
using sApp.ViewModels;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductView: ContentPage
    {
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        public JalmeBex_ProductView()
        {
            // The same instance serves as the page's BindingContext, so XAML bindings and the
            // gesture handler share one Items list and one SelectedItem.
            VmJalmeBex_ProductViewModel=DependencyService.Get<JalmeBex_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this,false);
            InitializeComponent();
            BindingContext=VmJalmeBex_ProductViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The product comes from the BindingContext of the row's GesturesContentView, not from
            // the gesture arguments.
            var item=(JalmeBex_T_Product)(((GesturesContentView)sender).BindingContext);

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                {
                    // All is used only for its side effects: because the lambda returns true, All
                    // never stops early and so visits every item.
                    VmJalmeBex_ProductViewModel.Items.All(c=> { c.IsDisplayExtra=false; return true; });
                    VmJalmeBex_ProductViewModel.Items.All(c=> { c.ChosenColor="White"; c.ChosenCaption=IconFont.CheckboxBlankOutline; return true; });

                    // The row to mark is looked up in Items by Id, so the entry with the same Id
                    // is highlighted even if it is a different instance.
                    VmJalmeBex_ProductViewModel.SelectedItem=item;
                    (VmJalmeBex_ProductViewModel.Items.Where(s=>s.Id==item.Id)).FirstOrDefault().IsDisplayExtra=true;
                    (VmJalmeBex_ProductViewModel.Items.Where(x=>x.Id==item.Id)).FirstOrDefault().ChosenColor="Wheat";
                    (VmJalmeBex_ProductViewModel.Items.Where(x=>x.Id==item.Id)).FirstOrDefault().ChosenCaption=IconFont.CheckboxMarkedOutline;
                }
                break;

                case GestureType.SingleTap:
                {
                    try {
                        // Reference comparison: tapping a different product moves the selection to
                        // it, while tapping the selected product clears it.
                        if (VmJalmeBex_ProductViewModel.SelectedItem!=item) {
                            VmJalmeBex_ProductViewModel.Items.All(c=>{c.IsDisplayExtra=false;return true;});
                            VmJalmeBex_ProductViewModel.Items.All(c=>{c.ChosenColor="White";c.ChosenCaption=IconFont.CheckboxBlankOutline;return true;});

                            VmJalmeBex_ProductViewModel.SelectedItem=item;
                            (VmJalmeBex_ProductViewModel.Items.Where(s=>s.Id==item.Id)).FirstOrDefault().IsDisplayExtra=true;
                            (VmJalmeBex_ProductViewModel.Items.Where(x=>x.Id==item.Id)).FirstOrDefault().ChosenColor="Wheat";
                            (VmJalmeBex_ProductViewModel.Items.Where(x=>x.Id==item.Id)).FirstOrDefault().ChosenCaption=IconFont.CheckboxMarkedOutline;
                        }
                        else {
                            // Deselecting sets SelectedItem to null and restores every row to
                            // white with a blank checkbox.
                            VmJalmeBex_ProductViewModel.SelectedItem=null;
                            VmJalmeBex_ProductViewModel.Items.All(c=> { c.IsDisplayExtra=false;return true; });
                            VmJalmeBex_ProductViewModel.Items.All(c=>{c.ChosenColor="White";c.ChosenCaption=IconFont.CheckboxBlankOutline;return true;});
                        }
                    } catch { }
                }
                break;

                // Double taps are recognised but change nothing.
                case GestureType.DoubleTap:
                break;
            }
        }
    }
}
