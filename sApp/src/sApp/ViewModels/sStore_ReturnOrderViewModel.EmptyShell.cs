using Syncfusion.XForms.ComboBox;
using Syncfusion.SfDataGrid.XForms;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace sApp.ViewModels
{
    public partial class sStore_ReturnOrderViewModel : ContentPage
    {
    }
}
