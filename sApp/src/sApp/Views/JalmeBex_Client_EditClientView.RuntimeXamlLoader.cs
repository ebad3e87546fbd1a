namespace sApp.Views {
    using global::Xamarin.Forms;


    public partial class JalmeBex_Client_EditClientView : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_Client_EditClientView));
            stkCustomer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stkCustomer");
        }
    }
}
