using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.ViewModels;
using sApp.Models;
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using sApp.Resources;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)] 

    public partial class JalmeBex_ProductStockView : ContentPage
	{
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }

        public JalmeBex_ProductStockView()
		{
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            // BindingContext is assigned after InitializeComponent, so the bindings declared in
            // XAML resolve against this view model.
            this.BindingContext = VmJalmeBex_ProductStockViewModel;

        }

        public JalmeBex_ProductStockView(string title)
        {
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            // The title is set on the view model before it becomes the BindingContext.
            VmJalmeBex_ProductStockViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ProductStockViewModel;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The data load is awaited first, so the collapse below applies to the loaded items.
            // This runs on every appearance, so the stock reloads each time the page is shown.
            await VmJalmeBex_ProductStockViewModel.LoadStockData();
            InputListView.CollapseAll();
            SaleListView.CollapseAll();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void TagAsignListView_GestureRecognized(object sender, GestureResult e)
        {
            // The gesture view's BindingContext is the row's data item, so this cast needs each
            // row to be bound to an JalmeBex_T_Tag.
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    // A long press on the item already selected takes the other branch and clears
                    // the selection, so repeated long presses toggle it.
                    if (VmJalmeBex_ProductStockViewModel.SelectedItem != item)
                    {
                        // All with an always-true predicate walks the whole list, so every item's
                        // lambda runs and every item is reset before the new one is marked. Where
                        // alone is lazy and would change nothing.
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; }).All(c => true);
                        VmJalmeBex_ProductStockViewModel.SelectedItem = item;

                        // FirstOrDefault stops at the first match, so only the first item with
                        // this Id is highlighted. When item is null, no item matches and none is
                        // marked.
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(s => item != null && s.Id == item.Id).Where(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; }).FirstOrDefault();
                    }

                    else
                    {
                        VmJalmeBex_ProductStockViewModel.SelectedItem = null;
                        // All enumerates every item, so each entry is reset to White with its
                        // details hidden.
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; }).All(c => true);
                    }

                    break;

                case GestureType.Tap:
                case GestureType.DoubleTap:
                    break;

                default:
                    break;
            }
        }

        private void InStockListView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    if (VmJalmeBex_ProductStockViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; }).All(c => true);
                        VmJalmeBex_ProductStockViewModel.SelectedItem = item;

                        // Only the first entry with a matching Id is coloured and expanded,
                        // because FirstOrDefault ends the enumeration there.
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(s => s.Id == item.Id).Where(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; }).FirstOrDefault();

                    }

                    else
                    {
                        VmJalmeBex_ProductStockViewModel.SelectedItem = null;
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; }).All(c => true);
                    }

                    break;

                case GestureType.Tap:
                case GestureType.DoubleTap:
                    break;

                default:
                    break;
            }
        }

        private void TagLendListView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    if (VmJalmeBex_ProductStockViewModel.SelectedItem != item)
                    {
                        // Clearing runs before SelectedItem changes, so at most one entry in this
                        // list shows the highlight colour and extra details.
                        VmJalmeBex_ProductStockViewModel.SaleItems.Where(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; }).All(c => true);
                        VmJalmeBex_ProductStockViewModel.SelectedItem = item;

                        // The lambda runs only for items it enumerates, so only the first sale
                        // entry with this Id is marked.
                        VmJalmeBex_ProductStockViewModel.SaleItems.Where(s => s.Id == item.Id).Where(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; }).FirstOrDefault();

                    }

                    else
                    {
                        VmJalmeBex_ProductStockViewModel.SelectedItem = null;
                        VmJalmeBex_ProductStockViewModel.SaleItems.Where(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; }).All(c => true);
                    }

                    break;

                case GestureType.Tap:
                case GestureType.DoubleTap:
                    break;

                default:
                    break;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
