/*
 * Builds a Xamarin.Forms page that hides its navigation bar, loads its compiled XAML layout, and
 * binds it to a view model.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtraView : ContentPage
    {
        public ExtraView()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Each constructed page gets its own new ExtraViewModel instance.
            BindingContext = new sApp.ViewModels.ExtraViewModel();
        }
    }
}
