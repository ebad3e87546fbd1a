// The item loader JalmeBex_UserView names; the row is the page's own LoadDataTemplate.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_UserView : ContentPage
    {
        private object LoadItemTemplate()
        {
            return LoadDataTemplate().CreateContent();
        }
    }
}
