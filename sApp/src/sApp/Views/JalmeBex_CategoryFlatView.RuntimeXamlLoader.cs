#pragma warning disable 1591

namespace sApp.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CategoryFlatView : global::Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::sApp.ViewModels.JalmeBex_CategoryViewModel categoryVM;
        
        private void __InitComponentRuntime() {
            // Builds the tree from markup at run time. The name lookup below must follow it,
            // because names exist only after loading.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_CategoryFlatView));
            categoryVM = this.FindByName<global::sApp.ViewModels.JalmeBex_CategoryViewModel>("categoryVM");
        }
    }
}

#pragma warning restore 1591
