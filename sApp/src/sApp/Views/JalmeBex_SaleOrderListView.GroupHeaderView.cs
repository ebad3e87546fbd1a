/*
 * Builds the sale order list's group header in code as a light gray two-column grid, with the
 * group key on the left and the group count plus a fixed caption on the right. The labels'
 * bindings have no source, so their values come from the header's binding context.
 */
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        object LoadGroupHeaderTemplate()
        {
            Grid grdGroupHeader = new Grid();
            grdGroupHeader.BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"];
            // The height is bound to stkGroupHeight's Height, so each header follows that
            // element's height.
            grdGroupHeader.SetBinding(VisualElement.HeightRequestProperty, new Binding { Path = "Height", Source = stkGroupHeight });
            // "*" converts to one star, so the two columns split the width equally.
            grdGroupHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
            grdGroupHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

            StackLayout stk1 = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
            Label lbl1 = new Label() { Style = (Style)Application.Current.Resources["MediumLabelStyle"], HorizontalOptions = LayoutOptions.CenterAndExpand };
            lbl1.SetBinding(Label.TextProperty, new Binding { Path = "Key" });
            stk1.Children.Add(lbl1);
            // No column is set, so this stack stays in column 0.
            grdGroupHeader.Children.Add(stk1);

            StackLayout stk2 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Column 1 is the right half, where EndAndExpand pushes the count toward the edge.
            Grid.SetColumn(stk2, 1);
            Label lbl2 = new Label() { Style = (Style)Application.Current.Resources["MediumIGrayLabelStyle"], };
            lbl2.SetBinding(Label.TextProperty, new Binding { Path = "Count" });
            stk2.Children.Add(lbl2);

            Label lblLabel1 = new Label() { Text = "đơn hàng", Style = (Style)Application.Current.Resources["MediumIGrayLabelStyle"] };
            stk2.Children.Add(lblLabel1);

            grdGroupHeader.Children.Add(stk2);
            return grdGroupHeader;
        }
    }
}
