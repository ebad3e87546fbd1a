/*
 * Gives each listed page small loader classes or methods that a list calls to build one row. Each
 * loader holds the page in root and hands the work to a builder on that page. Most loaders return
 * a view directly, but the group-header loaders and the dashboard's discount loader first obtain a
 * DataTemplate and create its content, so each of those calls builds a fresh template.
 * ErrorFixTemplates.Item builds a fixed error-fix row without any page.
 */
using Xamarin.Forms;

namespace sApp.Views
{
    // The item-template loaders some JalmeBex list pages name, after OrderItemTemplateLoader
    // (sShop_Client_SaleOrderAddView.OrderItemTemplate.cs): each builds one row, and uses the page's own builder where it has one.
    public partial class JalmeBex_CustomerChooseView
    {
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_CustomerChooseView root;
            internal object LoadDataTemplate() => root.CreateCustomerItemView();
        }
    }

    public partial class JalmeBex_MaintainWorkHistoryView
    {
        private sealed class GroupHeaderTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_MaintainWorkHistoryView root;
            /// <summary>
            /// Each call makes a new DataTemplate and one view from it, instead of reusing one
            /// template across rows.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateGroupHeaderTemplate().CreateContent();
        }

        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_MaintainWorkHistoryView root;
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }

    public partial class JalmeBex_ErrorFixHistoryView
    {
        private sealed class GroupHeaderTemplateLoader
        {
            internal JalmeBex_ErrorFixHistoryView root;
            internal object LoadDataTemplate() => root.CreateGroupHeaderTemplate().CreateContent();
        }

        private sealed class ItemTemplateLoader
        {
            internal JalmeBex_ErrorFixHistoryView root;
            /// <summary>
            /// The nested ErrorHistoryItemTemplate receives the page only as the single entry of
            /// parentValues, because no root is set on it.
            /// </summary>
            internal object LoadDataTemplate() => new ErrorHistoryItemTemplate { parentValues = new object[] { root } }.LoadDataTemplate();
        }
    }

    public partial class JalmeBex_ErrorFixWorkHistoryView
    {
        private sealed class HistoriDateHeaderTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_ErrorFixWorkHistoryView root;
            internal object LoadDataTemplate() => root.CreateGroupHeaderView();
        }

        private sealed class ErrorFixWorkHistoryDataTemplate
        {
            internal object[] parentValues;
            internal JalmeBex_ErrorFixWorkHistoryView root;
            internal object LoadDataTemplate() => root.CreateErrorHistoryItem();
        }
    }

    public partial class JalmeBex_Client_OrderListView
    {
        private sealed class OrderItemTemplateLoader
        {
            internal object[] parentValues;
            internal JalmeBex_Client_OrderListView root;
            internal object LoadDataTemplate() => root.CreateOrderItemView();
        }
    }

    public partial class JalmeBex_Client_DashboardView
    {
        /// <summary>
        /// The cast throws InvalidCastException if LoadDataTemplate returns anything other than a
        /// DataTemplate.
        /// </summary>
        private object LoadDiscountItemTemplate() => ((DataTemplate)LoadDataTemplate()).CreateContent();
        /// <summary>
        /// The top-sale and all-product lists build the same OrderItemTemplate with the dashboard
        /// as parentValues[0], so both lists get identical rows.
        /// </summary>
        private object LoadTopSaleItemTemplate() => new OrderItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        private object LoadAllProductItemTemplate() => new OrderItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
    }

    // One error-fix history row (JalmeBex_T_ErrorFix).
    internal static class ErrorFixTemplates
    {
        internal static View Item()
        {
            // Thickness(10, 3) gives 10 on the left and right and 3 above and below.
            var layout = new StackLayout { Margin = new Thickness(10, 3) };
            foreach (var path in new[] { "CollectDateEx", "CustomerName", "ProductName", "Note" })
            {
                var label = new Label();
                // No source is given, so each path resolves against the row's BindingContext,
                // which is the list item. The labels stack in the array's order, from the collect
                // date down to the note.
                label.SetBinding(Label.TextProperty, new Binding(path));
                layout.Children.Add(label);
            }
            return layout;
        }
    }
}
