// The status-step loader JalmeBex_SaleOrderDetailView creates for its step bar; the step is the page's own LoadDataTemplate.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderDetailView : ContentPage
    {
        private sealed class StatusStepTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_SaleOrderDetailView root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }
    }
}
