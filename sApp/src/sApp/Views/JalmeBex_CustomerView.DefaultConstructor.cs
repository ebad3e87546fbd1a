/*
 * Builds the customer page from its compiled XAML, then gives its list an item template that holds
 * a reference back to this page.
 */
using Rg.Plugins.Popup.Pages;
using sApp.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CustomerView : ContentPage
    {
        public JalmeBex_CustomerView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates ItemsListView from the XAML.
            ItemsListView.ItemTemplate = new DataTemplate(new CustomerItemTemplate { root = this }.LoadDataTemplate);
        }
    }
}
