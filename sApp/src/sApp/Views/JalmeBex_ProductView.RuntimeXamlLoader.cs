namespace sApp.Views
{
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlFilePathAttribute("App\\iCoffee\\C.Org\\Views\\A.Category\\Product\\JalmeBex_ProductView.xaml")]
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductView : global::Xamarin.Forms.ContentPage
	{
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<JalmeBex_ProductView>(this, typeof(JalmeBex_ProductView));
			this.grdAll = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>((Xamarin.Forms.Element)(global::Xamarin.Forms.Element)this, "grdAll");
			this.txtSearchBar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.SearchBar>((Xamarin.Forms.Element)(global::Xamarin.Forms.Element)this, "txtSearchBar");
			this.ItemsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>((Xamarin.Forms.Element)(global::Xamarin.Forms.Element)this, "ItemsListView");
		}
		
		[GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Grid grdAll;
		[GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.SearchBar txtSearchBar;
		[GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.CollectionView ItemsListView;
	}
}
