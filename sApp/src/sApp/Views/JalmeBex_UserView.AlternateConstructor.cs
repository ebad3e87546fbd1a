/*
 * Supplies a parameterless constructor for a content page whose XAML is compiled ahead of time.
 */
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Resx;

using Newtonsoft.Json;
using System.Xml.Serialization;
using Xamarin.Forms.Shapes;
using static Xamarin.Forms.DataTemplateSelector;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UserView : ContentPage
    {
        #region منشئ
        public JalmeBex_UserView()
        {
           #region InitializeComponent
            // Builds the controls declared in the page's XAML, so code touching named elements
            // must run after this call.
            InitializeComponent();
            #endregion

        }
        #endregion

        #region evClick
        #endregion
    }
}
