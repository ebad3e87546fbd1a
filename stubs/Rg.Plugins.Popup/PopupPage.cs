// Stand-in for Rg.Plugins.Popup.Pages.PopupPage (Rg.Plugins.Popup): a page shown over the current page while it
// is on the popup stack.
using Rg.Plugins.Popup.Interfaces.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // Headless: the animation is kept, nothing is drawn.
        public IPopupAnimation Animation { get; set; }
    }
}
