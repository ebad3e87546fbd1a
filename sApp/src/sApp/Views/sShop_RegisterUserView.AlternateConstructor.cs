/*
 * Gives the registration page a parameterless constructor that builds its XAML-compiled layout
 * when the page is created.
 */
using sApp.Models;
using sApp.Views;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_RegisterUserView : ContentPage
    {
        public sShop_RegisterUserView()
        {
            // This loads the controls declared in the page's XAML, so named elements stay null
            // until this call runs.
            InitializeComponent();            
        }
    }
}
