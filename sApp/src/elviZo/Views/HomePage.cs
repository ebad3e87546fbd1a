/*
 * Defines a page whose layout comes from its XAML markup, compiled at build time.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            // Named controls from the markup stay null until this call builds them.
            InitializeComponent();
        }
    }
}
