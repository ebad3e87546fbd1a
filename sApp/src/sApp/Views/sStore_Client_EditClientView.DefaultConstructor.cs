/*
 * Parameterless constructor builds the client edit page from its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views{
	public partial class sStore_Client_EditClientView : ContentPage{
		public sStore_Client_EditClientView() { 
			// Controls declared in XAML exist only after this call.
			InitializeComponent();
		}
	}
}
