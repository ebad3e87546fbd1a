/*
 * Gives the sale order page a parameterless constructor that only builds its XAML-defined layout.
 */
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Model;
using sApp.ViewModels;
using System.Xml.Serialization;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderView : ContentPage
    {
        public JalmeBex_SaleOrderView()
        {
            // Creates the controls declared in XAML; named controls are null until this runs.
            InitializeComponent();
        }
    }
}
