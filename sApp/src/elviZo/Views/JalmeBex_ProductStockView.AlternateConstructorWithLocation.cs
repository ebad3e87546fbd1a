/*
 * Builds a stock page for one organisation, location and function: it loads a resource dictionary,
 * adds a secondary Add toolbar item that is enabled only under location and permission checks,
 * binds a TkhReport view model whose FormsAction opens an OrgChoicePopup, and pops the modal page
 * when it disappears under a navigation-stack check.
 */
using System;
using Corcav.Behaviors;
using FFImageLoading.Forms;
using elviZo.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;

namespace elviZo.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductStockView : ContentPage
	{
	
		public JalmeBex_ProductStockView(int pOrgID, string pLocCode, int pFunc1)
		{			
			this.Title = "Kho";
			elviZo.Resource.ResourceDictionary tkhRep = new elviZo.Resource.ResourceDictionary();
			// Assigned before InitializeComponent so that the XAML's resource lookups can find
			// these entries.
			this.Resources = tkhRep;
			InitializeComponent ();		
			SimpleToolbarItem bt = new SimpleToolbarItem
			{
				Text = Strings.Header_Add,
				CommandParameter = "Add",
				Order = ToolbarItemOrder.Secondary
			};
			// The button is still added but greyed out when the location differs from
			// AppConfig.CurrLocCode or FuncStatus returns -1.
			if(pLocCode != elviZo.AppConfig.CurrLocCode || elviZo.Utility.FuncStatus(elviZo.AppConfig.Account, pOrgID, pLocCode, pFunc1) == -1)
            {
				bt.IsEnabled = false;
            }
			ToolbarItems.Add(bt);
			TkhReport vm = new TkhReport(pOrgID,pLocCode, pFunc1, Navigation);
			BindingContext = vm;
			// The view model triggers the popup through this delegate and passes itself, so the
			// popup works on the same view model.
			vm.FormsAction = async act => { await Navigation.PushPopupAsync(new OrgChoicePopup(vm)); };
			if(elviZo.AppConfig.AssetGroup == 512)
            {
				TopCarousel.IsVisible = false;
            }
		}
		async protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Pops the modal page only when IsAndValue is false for both the modal and navigation
			// stacks.
			if (!Navigation.ModalStack.IsAndValue() && !Navigation.NavigationStack.IsAndValue())
			{
				await Navigation.PopModalAsync();
			}
		}

		private void close_filter(object sender, EventArgs e)
		{          
			// Hides flitem; nothing here shows it again.
			flitem.IsVisible = false;
		}
	}
}
