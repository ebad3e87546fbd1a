/*
 * Supplies the page's parameterless constructor, which builds the XAML-declared layout.
 */
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_SaleOrderEditView : ContentPage
	{
		public JalmeBex_SaleOrderEditView ()
		{
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
		}
	}
}
