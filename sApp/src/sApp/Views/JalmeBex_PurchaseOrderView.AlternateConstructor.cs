/*
 * Builds a Xamarin.Forms purchase order page whose XAML bindings resolve against a view model
 * created with this page's navigation.
 */
using sApp.Models;
using sApp.ViewModels;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_PurchaseOrderView : ContentPage
    {
        JalmeBex_PurchaseOrderViewModel dataContext;
        public JalmeBex_PurchaseOrderView ()
		{
			InitializeComponent ();
            // The same view model instance goes into dataContext and BindingContext, so code in
            // this class reaches the object the bindings read.
            BindingContext = this.dataContext = new JalmeBex_PurchaseOrderViewModel(this.Navigation);
        }
    }
}
