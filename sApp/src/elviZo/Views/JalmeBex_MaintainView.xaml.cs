/*
 * Builds the maintenance page from its XAML, gives the XAML-supplied view model its title, and
 * sizes two layout elements by screen size.
 */
using elviZo.Models;
using elviZo.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainView : ContentPage
    {
        public JalmeBex_MaintainView()
        {
            InitializeComponent();

            // Needs a BindingContext of this view-model type set by InitializeComponent; otherwise
            // the cast yields null and setting Title throws.
            errorFixVM = this.BindingContext as JalmeBex_MaintainViewModel;
            errorFixVM.Title = TitleName.jalmeBex_Maintain;

            // On a large screen this gives height 40 and width 150; otherwise 30 and 100.
            stkStandardHeight.HeightRequest = App.isLargeScreen ? 40 : 30;
            stkStandardWidth.WidthRequest = App.isLargeScreen ? 150 : 100;
        }
    }
}
