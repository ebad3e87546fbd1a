// OrgChoicePopup: the organisation picker that JalmeBex_ProductStockView (elviZo) opens as a popup;
// it works on the view model it is given, so the choice is written back to that view model.
using Rg.Plugins.Popup.Pages;

namespace elviZo.Views
{
    public class OrgChoicePopup : PopupPage
    {
        public OrgChoicePopup(object vm)
        {
            BindingContext = vm;
        }
    }
}
