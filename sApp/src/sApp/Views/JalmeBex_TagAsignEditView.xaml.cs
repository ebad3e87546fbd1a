/*
 * A content page that binds to a view model obtained from DependencyService and lets a long press
 * on a listed product part toggle it as the view model's selected part. The constructors differ
 * only in how much state they push into that view model: none, a selected tag, or a selected tag
 * plus an outside-edit flag. The gesture handler keeps SelectedProductPartOnKind and each row's
 * ChosenColor and IsDisplayExtra in step, so that at most one row shows "Wheat" with its extra
 * content.
 */
using System.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TagAsignEditView : ContentPage
    {

        /// <summary>
        /// Filled by DependencyService.Get, which by default returns one global instance, so
        /// separate pages of this type share the same view model and its state.
        /// </summary>
        public ViewModels.JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_TagAsignEditView()
        {

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<ViewModels.JalmeBex_TagAsignViewModel>();
            // The binding context is set after InitializeComponent, so the XAML bindings resolve
            // against the view model.
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }
        public JalmeBex_TagAsignEditView(string abc)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<ViewModels.JalmeBex_TagAsignViewModel>();
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }
        public JalmeBex_TagAsignEditView(Models.JalmeBex_T_Tag _selecteditem)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<ViewModels.JalmeBex_TagAsignViewModel>();
            BindingContext = VmJalmeBex_TagAsignViewModel;
            // This overwrites any SelectedItem that an earlier page left on the shared view model.
            VmJalmeBex_TagAsignViewModel.SelectedItem = _selecteditem;
        }
        public JalmeBex_TagAsignEditView(Models.JalmeBex_T_Tag _selecteditem, bool _iseditforoutside)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<ViewModels.JalmeBex_TagAsignViewModel>();
            BindingContext = VmJalmeBex_TagAsignViewModel;
            VmJalmeBex_TagAsignViewModel.SelectedItem = _selecteditem;
            // The flag is only passed through to the view model and is not read on this page.
            VmJalmeBex_TagAsignViewModel.IsLoadForEditOutside = _iseditforoutside;
        }

        private void GesturesContentView_GestureRecognized(object sender,
                                                        XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext must be an JalmeBex_T_ProductPartOnKind, otherwise the cast
            // throws.
            var item = (Models.JalmeBex_T_ProductPartOnKind)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            // Only LongPress changes state, and any other gesture type leaves the list as it is.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // Long pressing a part that is not selected selects it, and long pressing the
                    // selected part clears it.
                    if (VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind != item)
                    {
                        // The lambda always returns true, so All visits every row and resets its
                        // highlight.
                        VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";

                            return true;
                        });
                        VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind = item;
                        
                        
                        // FirstOrDefault stops at the first row whose ProductPartCode matches, so
                        // if rows A and B share a code and B was pressed, A is highlighted
                        // instead. If nothing matches, no row is highlighted.
                        VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode
                                      ).FirstOrDefault(c =>
                                        {
                                            c.ChosenColor = "Wheat";
                                            c.IsDisplayExtra = true;
                                            
                                            return true;
                                        });


                    }
                    else
                    {
                        // This clears the selection and resets every row to white with its extra
                        // content hidden.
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

        /// <summary>
        /// Gestures routed here change no state.
        /// </summary>
        private void GesturesContentView2_GestureRecognized(object sender,
                                                        XLabs.Forms.Behaviors.GestureResult e)
        {
        }


    }
}
