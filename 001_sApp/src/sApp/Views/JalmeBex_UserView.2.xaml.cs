using sApp.Helpers;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Resx;

using Newtonsoft.Json;
using System.Xml.Serialization;
using sApp.Views.Base;
using sApp.Models.Base;
using static sApp.Models.Base.clsViewListModel;
using Xamarin.Forms.Shapes;
using static Xamarin.Forms.DataTemplateSelector;
using sApp.Models.Business;
using sApp.Views.Bus.ContracterRegisterAttendanceMng;
using sApp.Views.Base.PMs;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UserView : ContentPage
    {
        #region منشئ
        /// <summary>
        /// The XamlCompilation attribute compiles this page's XAML at build time, so markup errors
        /// surface when building rather than when the page is first constructed.
        /// </summary>
        public JalmeBex_UserView()
        {
           #region InitializeComponent
            // Must run first; it builds the XAML-declared controls, which are null until it
            // returns.
            InitializeComponent();
            #endregion

        }
        #endregion

        #region evClick
        #endregion
    }
}
