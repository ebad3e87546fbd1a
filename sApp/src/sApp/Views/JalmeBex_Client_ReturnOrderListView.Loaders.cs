// The item-template loaders JalmeBex_Client_ReturnOrderListView names: an order row is the card in the page's XAML
// (its commands find ItemsListView by name, its gestures go to the page), a status row the page's CreateStatusItemTemplate.
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ReturnOrderListView : ContentPage
    {
        private sealed class ReturnOrderItemTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_Client_ReturnOrderListView root;

            internal object LoadDataTemplate()
            {
                var card = new ContentView();
                var names = new NameScope();
                ((INameScope)names).RegisterName("ItemsListView", root.ItemsListView);
                NameScope.SetNameScope(card, names);
                var assembly = typeof(JalmeBex_Client_ReturnOrderListView).Assembly;
                using (var xaml = new StreamReader(assembly.GetManifestResourceStream("sApp.src.sApp.Views.JalmeBex_Client_ReturnOrderListView.xaml")))
                {
                    card.LoadFromXaml(xaml.ReadToEnd());
                }
                ((GesturesContentView)card.Content).GestureRecognized += root.GesturesContentView_GestureRecognized;
                return card;
            }
        }

        private sealed class OrderStatusItemTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_Client_ReturnOrderListView root;

            internal object LoadDataTemplate()
            {
                return root.CreateStatusItemTemplate().CreateContent();
            }
        }
    }
}
