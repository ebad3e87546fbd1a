namespace sApp.ViewModels
{
    // The view model the third constructor of JalmeBex_Client_ReturnOrderEditView takes; the page does not read it.
    public class iSell_Client_SaleOrderEditViewModel : ViewModelBase
    {
    }
}
