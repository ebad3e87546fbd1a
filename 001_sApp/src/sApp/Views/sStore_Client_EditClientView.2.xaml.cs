using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sStore_Client_EditClientView : ContentPage{
		public sStore_Client_EditClientView() { 
			// stkCustomer stays null until InitializeComponent builds the XAML-defined content.
			InitializeComponent();
		}
	}
}
