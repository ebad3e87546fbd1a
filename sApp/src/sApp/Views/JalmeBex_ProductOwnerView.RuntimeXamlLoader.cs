namespace sApp.Views
{
	using Syncfusion.SfPicker.XForms;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[Xamarin.Forms.Xaml.XamlFilePathAttribute("App\\mimeMex\\C.Org\\Views\\A.Category\\ProductOwner\\JalmeBex_ProductOwnerView.xa" +
		"ml")]
	public partial class JalmeBex_ProductOwnerView : Xamarin.Forms.ContentPage
	{
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Xamarin.Forms.Grid grdAll;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Xamarin.Forms.CollectionView ItemsListView;
		
		private void __InitComponentRuntime() {
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_ProductOwnerView));
			grdAll = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Grid>(this, "grdAll");
			ItemsListView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView");
		}
	}
}
