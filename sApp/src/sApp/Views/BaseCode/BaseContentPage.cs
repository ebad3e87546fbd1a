using Xamarin.Forms;

namespace sApp.Views.BaseCode
{
    // The page base the JalmeBex base pages derive from, typed by their view model; they use none of its members.
    public class BaseContentPage<TViewModel> : ContentPage
    {
    }
}
