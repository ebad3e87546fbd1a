namespace sApp.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductSetupView : global::Xamarin.Forms.ContentPage {
    }
}
