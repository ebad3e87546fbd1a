/*
 * Drives a page that shows two selectable lists from one shared view model and turns taps into a
 * single-row highlight. The constructor gets the view model from DependencyService and makes it
 * the page's binding context. The two gesture handlers then write selection and display flags
 * directly onto that model's collections. Each handler does the same steps on its own list: reset
 * every item, record the tapped item as selected, then mark its matching entry by Id. A double tap
 * always selects, a single tap on the already selected row clears the selection, and a long press
 * changes nothing.
 */
using Plugin.Media.Abstractions;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	//點擊顯示
	public partial class JalmeBex_ProductMaterialView : ContentPage
	{
		public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }
		public JalmeBex_ProductMaterialView()
		{
			//解決BindingContext重複的問題
			VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			// The binding context is set after InitializeComponent, so the XAML bindings resolve
			// against the shared view model.
			BindingContext = VmJalmeBex_ProductMaterialViewModel;
		}

		/// <summary>
		/// Handles gestures on product rows. The tapped row is looked up in Items by Id, so Items
		/// must hold an entry with that Id; otherwise FirstOrDefault returns null and the property
		/// write throws.
		/// </summary>
		private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
		{
			// The sender's BindingContext must be an JalmeBex_T_Product; any other type makes this
			// cast throw.
			var item = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
			switch (e.GestureType)
			{
				case GestureType.DoubleTap:
					// All is used only to visit every element: the lambda always returns true, so
					// All never stops early and every item is reset. The reset runs before the
					// tapped row is marked, so it cannot clear the new highlight.
					VmJalmeBex_ProductMaterialViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
					VmJalmeBex_ProductMaterialViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
					VmJalmeBex_ProductMaterialViewModel.SelectedItem = item;
					VmJalmeBex_ProductMaterialViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
					VmJalmeBex_ProductMaterialViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
					break;
				case GestureType.LongPress:
					break;
				case GestureType.SingleTap:
					// Example: A is selected and B is tapped, so every row turns White, B becomes
					// the selection, and only B shows its extra panel in Wheat.
					if (VmJalmeBex_ProductMaterialViewModel.SelectedItem != item)
					{
						VmJalmeBex_ProductMaterialViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
						VmJalmeBex_ProductMaterialViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
						VmJalmeBex_ProductMaterialViewModel.SelectedItem = item;
						VmJalmeBex_ProductMaterialViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
						VmJalmeBex_ProductMaterialViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
						break;
					}
					else
					{
						// Tapping the selected row again deselects it and leaves no row
						// highlighted.
						VmJalmeBex_ProductMaterialViewModel.SelectedItem = null;
						VmJalmeBex_ProductMaterialViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
						VmJalmeBex_ProductMaterialViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
						break;
					}
			}
		}
		/// <summary>
		/// Applies the same selection rules to ProductMaterialOnKindItems and
		/// SelectedProductMaterialOnKind, so this list keeps its own selection apart from the
		/// product list.
		/// </summary>
		private void GesturesContentView2_GestureRecognized(object sender, GestureResult e)
		{
			// The sender's BindingContext must be an JalmeBex_T_ProductMaterialOnKind; any other type
			// makes this cast throw.
			var item = (JalmeBex_T_ProductMaterialOnKind)((GesturesContentView)sender).BindingContext;
			switch (e.GestureType)
			{
				case GestureType.DoubleTap:
					VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.All(c => { c.IsDisplayExtra = false; return true; });
					VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.All(c => { c.ChosenColor = "White"; return true; });
					VmJalmeBex_ProductMaterialViewModel.SelectedProductMaterialOnKind = item;
					VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
					VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
					break;
				case GestureType.LongPress:
					break;
				case GestureType.SingleTap:
					if (VmJalmeBex_ProductMaterialViewModel.SelectedProductMaterialOnKind != item)
					{
						VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.All(c => { c.IsDisplayExtra = false; return true; });
						VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.All(c => { c.ChosenColor = "White"; return true; });
						VmJalmeBex_ProductMaterialViewModel.SelectedProductMaterialOnKind = item;
						VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
						VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
						break;
					}
					else
					{
						VmJalmeBex_ProductMaterialViewModel.SelectedProductMaterialOnKind = null;
						VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.All(c => { c.IsDisplayExtra = false; return true; });
						VmJalmeBex_ProductMaterialViewModel.ProductMaterialOnKindItems.All(c => { c.ChosenColor = "White"; return true; });
						break;
					}
			}
		}

	}
}
