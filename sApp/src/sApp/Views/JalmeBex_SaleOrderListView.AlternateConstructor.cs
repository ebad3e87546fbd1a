/*
 * Gives the page's partial class a parameterless constructor that only builds its compiled XAML
 * layout.
 */
using sApp.Favorite;
using Syncfusion.DataSource.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class JalmeBex_SaleOrderListView : ContentPage
  {
    public JalmeBex_SaleOrderListView()
    {
      // Fields for named XAML elements stay null until this call assigns them.
      InitializeComponent();
    }
  }
}
