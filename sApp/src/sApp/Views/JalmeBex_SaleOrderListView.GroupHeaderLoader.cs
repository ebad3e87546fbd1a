/*
 * Builds the template for group headers in a grouped list: a two-column grid with the group key on
 * the left and the item count plus a fixed text label on the right. Each header's height is bound
 * to the height of stkGroupHeight, so resizing that element resizes the headers. Colors and label
 * styles are looked up in the application's resources.
 */
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.ListView.XForms;
using XLabs.Forms.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using XLabs.Forms;
using System.IO;
using Xamarin.Essentials;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        public DataTemplate LoadDataTemplate()
        {
            // The factory runs each time a header is created, so every header gets its own
            // controls.
            return new DataTemplate(() =>
            {
                Grid grdOut = new Grid();
                grdOut.BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"];
                // The explicit Source makes the height follow stkGroupHeight rather than the
                // header's binding context.
                grdOut.SetBinding(Grid.HeightRequestProperty, new Binding { Source = stkGroupHeight, Path = "Height" });
                grdOut.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grdOut.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                StackLayout stkInLeft = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
                Label lblLeft = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, Style = (Style)Application.Current.Resources["MediumLabelStyle"] };
                // Key and Count are read from the group object bound to the header.
                lblLeft.SetBinding(Label.TextProperty, new Binding { Path = "Key" });
                stkInLeft.Children.Add(lblLeft);
                // Added without a position, so it goes to column 0, row 0.
                grdOut.Children.Add(stkInLeft);

                StackLayout stkInRight = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
                Label lblRightNum = new Label { Style = (Style)Application.Current.Resources["MediumIGrayLabelStyle"] };
                lblRightNum.SetBinding(Label.TextProperty, new Binding { Path = "Count" });
                stkInRight.Children.Add(lblRightNum);
                Label lblRightStr = new Label { Text = "đơn hàng", Style = (Style)Application.Current.Resources["MediumIGrayLabelStyle"] };
                stkInRight.Children.Add(lblRightStr);
                // Column 1, row 0 puts the count in the right half of the grid.
                grdOut.Children.Add(stkInRight, 1, 0);

                return grdOut;
            });
        }
    }
}
