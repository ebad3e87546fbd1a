// Stand-in for Xamarin.Forms.Markup.ViewInGridExtensions (C# Markup of Xamarin.Forms 4.x): Row and Column place a
// view in a grid row or column and return the view, so they can be called inside an initializer.
namespace Xamarin.Forms.Markup
{
    public static class ViewInGridExtensions
    {
        public static TView Row<TView>(this TView view, int row) where TView : View
        {
            Grid.SetRow(view, row);
            return view;
        }

        public static TView Column<TView>(this TView view, int column) where TView : View
        {
            Grid.SetColumn(view, column);
            return view;
        }
    }
}
