using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    /// <summary>
    /// The RFID readers the phone can connect to (sApp.Model.ReaderListViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReaderList : ContentPage
    {
        public JalmeBex_ReaderList()
        {
            InitializeComponent();
        }
    }
}
