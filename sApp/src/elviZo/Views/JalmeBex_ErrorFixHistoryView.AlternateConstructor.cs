/*
 * Builds the page from its compiled XAML, then sets its binding context to an object holding five
 * static values from ConvertValue and ConverEditer.
 */
using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixHistoryView : ContentPage
    {
        public JalmeBex_ErrorFixHistoryView()
        {
            InitializeComponent();
            // The anonymous type names each property after its member, so XAML bindings use paths
            // like ConverToJoin or IdxDefaultListView.
            BindingContext = new { ConvertValue.ConverToJoin, ConvertValue.ConverEQ ,  ConvertValue.ErrorFixIsDoneName , ConverEditer.ConvertJoutEditerName , ConvertValue.IdxDefaultListView};
        }
    }
}
