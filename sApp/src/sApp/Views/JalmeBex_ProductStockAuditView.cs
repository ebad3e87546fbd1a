/*
 * Shows a product stock audit page bound to a tag-assign view model from DependencyService, and
 * turns long presses on items in two lists into a single highlighted selection. The page passes
 * its lifecycle to the view model, calling UpdateIn when it appears and UpdateOut when it
 * disappears. Both gesture handlers share the view model's SelectedItem.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductStockAuditView : ContentPage
    {
        
        /// <summary>
        /// Assigned in each constructor before InitializeComponent and then used as BindingContext,
        /// so XAML bindings and the gesture handlers work on the same view model object.
        /// </summary>
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }

        public JalmeBex_ProductStockAuditView()
        {
            // By default DependencyService.Get returns a global instance, so PageTitle and
            // SelectedItem are shared with every other page that fetches it.
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }

        public JalmeBex_ProductStockAuditView(string title)
        {
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            // The title is set before BindingContext is assigned, so bindings read it on their
            // first evaluation. Because the instance is shared, this also changes the title that
            // other users of it see.
            VmJalmeBex_TagAsignViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_TagAsignViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with UpdateOut in OnDisappearing.
            VmJalmeBex_TagAsignViewModel.UpdateIn();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            VmJalmeBex_TagAsignViewModel.UpdateOut();
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender's BindingContext is cast directly, so a template bound to anything other
            // than JalmeBex_T_Tag throws here.
            var model = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            // Only LongPress is handled. Other gesture types change nothing.
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // Long-pressing a new tag selects it. Long-pressing the selected tag again
                    // clears the selection.
                    if (VmJalmeBex_TagAsignViewModel.SelectedItem != model)
                    {
                        // All is used as a loop. The lambda always returns true, so it never stops
                        // early and every item is reset.
                        VmJalmeBex_TagAsignViewModel.Items.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_TagAsignViewModel.SelectedItem = model;
                        // FirstOrDefault stops at the first match for which the lambda returns
                        // true, so only that item is highlighted. For example, with two items of
                        // Id 7, only the earlier one turns Wheat.
                        VmJalmeBex_TagAsignViewModel.Items.Where(s => s.Id == model.Id).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";
                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        VmJalmeBex_TagAsignViewModel.SelectedItem = null;
                        VmJalmeBex_TagAsignViewModel.Items.All(c =>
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
            var model = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    if (VmJalmeBex_TagAsignViewModel.SelectedItem != model)
                    {
                        // This is the same toggle over CurItems. Only CurItems is reset here, so a
                        // highlight that the other handler left in Items stays on screen.
                        VmJalmeBex_TagAsignViewModel.CurItems.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            c.ChosenColor = "White";
                            return true;
                        });
                        VmJalmeBex_TagAsignViewModel.SelectedItem = model;
                        VmJalmeBex_TagAsignViewModel.CurItems.Where(s => s.Id == model.Id).FirstOrDefault(c =>
                        {
                            c.ChosenColor = "Wheat";
                            c.IsDisplayExtra = true;
                            return true;
                        });
                    }
                    else
                    {
                        VmJalmeBex_TagAsignViewModel.SelectedItem = null;
                        VmJalmeBex_TagAsignViewModel.CurItems.All(c =>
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
