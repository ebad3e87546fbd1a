// The detail-row loader JalmeBex_ReturnOrderEditView names; the row is the page's own LoadDataTemplate.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ReturnOrderEditView : ContentPage
    {
        private object LoadDetailItemTemplate()
        {
            return LoadDataTemplate();
        }
    }
}
