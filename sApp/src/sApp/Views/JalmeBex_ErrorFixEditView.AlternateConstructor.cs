/*
 * Builds this page from its XAML, then sizes its named layout elements to a height and widths that
 * SProjectConfiguration computes for this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;
using sApp.Resx;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixEditView : ContentPage
    {
        public JalmeBex_ErrorFixEditView()
        { 
            // This call must come first, because it creates the named elements that the lines
            // below set sizes on.
            InitializeComponent();

            this.stkStandardHeight.HeightRequest = SProjectConfiguration.GetStandardViewHeight(this);
            this.stkStandardWidth.WidthRequest = SProjectConfiguration.GetStandardViewWidth(this);

            this.grdStandardWidth.WidthRequest = SProjectConfiguration.GetStandardViewWidth(this);
            // The content grid and the frame get the content width, not the view width.
            this.grdContentWidth.WidthRequest = SProjectConfiguration.GetStandardContentWidth(this);

            this.frmItem.WidthRequest = SProjectConfiguration.GetStandardContentWidth(this);
        }
    }
}
