/*
 * Code-behind for a page that hides its navigation bar and binds its XAML to a view model taken
 * from the Xamarin.Forms DependencyService.
 */
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.ViewModels;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_BorrowPurposeEditView : ContentPage
    {
        public JalmeBex_BorrowPurposeViewModel VmJalmeBex_BorrowPurposeViewModel { get; set; }
        public JalmeBex_BorrowPurposeEditView()
        {
            VmJalmeBex_BorrowPurposeViewModel = DependencyService.Get<JalmeBex_BorrowPurposeViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in XAML resolve against this
            // view model.
            this.BindingContext = VmJalmeBex_BorrowPurposeViewModel;
        }
    }
}
