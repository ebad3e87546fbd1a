using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.ViewModels;
using Xamarin.Forms;

namespace sApp.Views.BaseCode.jalmeBex.BaseContentPage
{
    /// <summary>
    /// Binds the shared base page to JalmeBex_MaintainViewModel; it adds no members.
    /// </summary>
    public class JalmeBex_MaintainBaseContentPage : BaseContentPage<JalmeBex_MaintainViewModel>
    {
    }
}
