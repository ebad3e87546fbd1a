/*
 * Page code-behind that takes its view model from DependencyService, binds to it, and tells it
 * when the page appears or disappears. Single taps on tag rows act as a toggle: one row at a time
 * is highlighted and shown expanded, and a second tap on it clears the selection. The two tap
 * handlers work the same way over two lists, Items and TagLendItems, and both read and write the
 * view model's single SelectedItem.
 */
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel.Design;
using System.Linq;
using Corcav.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Essentials;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JalmeBex_ProductStockLendView : ContentPage
    {
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get;  set; }
        public JalmeBex_ProductStockLendView()
        {
            // DependencyService.Get returns a shared instance by default, so PageTitle and the
            // selection carry over between instances of this page.
            this.VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against the view
            // model.
            this.BindingContext = this.VmJalmeBex_TagAsignViewModel;
        }

        public JalmeBex_ProductStockLendView(string title)
        {
            this.VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            // Overwrites the shared view model's title before the page binds to it.
            this.VmJalmeBex_TagAsignViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = this.VmJalmeBex_TagAsignViewModel;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called on every appearance, paired with UpdateOut below.
            this.VmJalmeBex_TagAsignViewModel.UpdateIn();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.VmJalmeBex_TagAsignViewModel.UpdateOut();

        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped view's BindingContext must be an JalmeBex_T_Tag; any other type throws
            // InvalidCastException here.
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.OneTap:
                    if (this.VmJalmeBex_TagAsignViewModel.SelectedItem != item)
                    {
                        // All is used only for its side effect; the lambda always returns true, so
                        // every row is reset to White with its extra area hidden.
                        this.VmJalmeBex_TagAsignViewModel.Items.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });
                        
                        this.VmJalmeBex_TagAsignViewModel.SelectedItem = item;
                        // FirstOrDefault stops at the first match, so if two rows share Id 5, only
                        // the first turns Wheat and expands.
                        this.VmJalmeBex_TagAsignViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });

                    }
                    else
                    {
                        // A second tap on the selected row clears the selection and resets every
                        // row.
                        this.VmJalmeBex_TagAsignViewModel.SelectedItem = null;
                        this.VmJalmeBex_TagAsignViewModel.Items.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                    }

                    break;
                // Double and long taps are ignored.
                case GestureType.TwoTap:
                    break;
                case GestureType.LongTap:
                    break;
            }
        }
        /// <summary>
        /// Same toggle, but over TagLendItems; the highlight on Items rows is not reset here.
        /// </summary>
        private void GesturesContentView2_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.OneTap:
                    if (this.VmJalmeBex_TagAsignViewModel.SelectedItem != item)
                    {
                        this.VmJalmeBex_TagAsignViewModel.TagLendItems.All(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; });

                        this.VmJalmeBex_TagAsignViewModel.SelectedItem = item;
                        this.VmJalmeBex_TagAsignViewModel.TagLendItems.Where(s => s.Id == item.Id).FirstOrDefault(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; });
                    }
                    else
                    {
                        this.VmJalmeBex_TagAsignViewModel.SelectedItem = null;
                        this.VmJalmeBex_TagAsignViewModel.TagLendItems.All(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; });
                    }

                    break;
                case GestureType.TwoTap:
                    break;
                case GestureType.LongTap:
                    break;
            }
        }
    }
}
