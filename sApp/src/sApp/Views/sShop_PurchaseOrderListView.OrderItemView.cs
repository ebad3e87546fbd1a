/*
 * Builds, in code, the card shown for one purchase order in the list: a gesture-aware container
 * holding a card of caption and value rows bound to the item, plus a row of three action buttons
 * whose visibility is bound. CreateOrderItemView assembles the card from CreateInfoRow and
 * CreateActionFrame. Each styled element gets its style through FindStyle, which looks in the
 * page's resources before the application's. The action buttons bind their commands through
 * ItemsListView's binding context rather than the item's. Gestures on the container go to
 * GesturesContentView_GestureRecognized.
 */
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class sShop_PurchaseOrderListView : Xamarin.Forms.ContentPage
    {
        sShop_Shop_PurchaseOrderListViewModel PageViewModel;
        object FlashlightMode = new object();
        string _barcode;

        /// <summary>
        /// Write-only: stores the value in _barcode without going through BarcodeProperty.
        /// </summary>
        public string Barcode { set { _barcode = value; } }
        public static readonly Xamarin.Forms.BindableProperty BarcodeProperty = Xamarin.Forms.BindableProperty.Create("Barcode", typeof(string), typeof(sShop_PurchaseOrderListView));

        View CreateOrderItemView()
        {
            var gesturesView = new GesturesContentView();
            gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

            // The container is asked to recognise single tap, long press and double tap.
            var interests = new GestureCollection
            {
                CreateGestureInterest(GestureType.SingleTap),
                CreateGestureInterest(GestureType.LongPress),
                CreateGestureInterest(GestureType.DoubleTap)
            };
            gesturesView.SetValue(Gestures.InterestsProperty, interests);

            // Row 0 takes the remaining height. The auto-sized row 1 holds the action buttons and
            // collapses to zero height while they are hidden.
            var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cardFrame = new Frame { Style = FindStyle("FrameCardViewStyle") };
            Grid.SetRow(cardFrame, 0);
            // The card colour follows the item's ChosenColor, so changing that property recolours
            // the card without rebuilding the view.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var cardStack = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };

            // The Id is bound into the tree but never shown.
            var idLabel = new Label { Style = FindStyle("SmallLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");
            cardStack.Children.Add(idLabel);

            // Each row shows a fixed caption beside the item property named by the path, such as
            // Vendor.
            cardStack.Children.Add(CreateInfoRow("Nhà cung cấp", "Vendor"));
            cardStack.Children.Add(CreateInfoRow("Thời gian đặt hàng", "OrderDateEx"));
            cardStack.Children.Add(CreateInfoRow("Tổng tiền", "TotalAmountEx"));
            cardStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

            cardFrame.Content = cardStack;
            mainGrid.Children.Add(cardFrame);

            var extraGrid = new Grid();
            Grid.SetRow(extraGrid, 1);
            // The action row appears only while the item's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            // Two equal star columns share the width, and the third is only as wide as the cancel
            // button. The column indices passed below (0, 1, 2) place the buttons.
            extraGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            extraGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            extraGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // A null colour leaves the icon with the IconLabel style's colour.
            extraGrid.Children.Add(CreateActionFrame(0, IconFont.EyeCheck, null, "Xem lại", "BindingContext.ViewCommand"));
            extraGrid.Children.Add(CreateActionFrame(1, IconFont.Pen, Color.Chocolate, "Chỉnh sửa", "BindingContext.EditCommand"));
            extraGrid.Children.Add(CreateActionFrame(2, IconFont.Delete, Color.Red, "Hủy", "BindingContext.DeleteCommand"));

            mainGrid.Children.Add(extraGrid);

            gesturesView.Content = mainGrid;
            return gesturesView;
        }

        static GestureInterest CreateGestureInterest(GestureType type)
        {
            var interest = new GestureInterest();
            interest.SetValue(GestureInterest.GestureTypeProperty, type);
            return interest;
        }

        /// <summary>
        /// The caption column is only as wide as its text, and the value takes the rest,
        /// right-aligned. Both labels use VerticalOptions End, so they sit on a common bottom edge
        /// when their heights differ.
        /// </summary>
        Grid CreateInfoRow(string caption, string path)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var captionLabel = new Label
            {
                Text = caption,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            grid.Children.Add(captionLabel);

            var valueLabel = new Label { Style = FindStyle("SmallLabelStyle") };
            Grid.SetColumn(valueLabel, 1);
            // The path resolves against the item that the card inherits as binding context.
            valueLabel.SetBinding(Label.TextProperty, path);
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            grid.Children.Add(valueLabel);

            return grid;
        }

        Frame CreateActionFrame(int column, string icon, Color? iconColor, string caption, string commandPath)
        {
            var frame = new Frame { Style = FindStyle("FrameCardViewStyle") };
            Grid.SetColumn(frame, column);

            var tap = new TapGestureRecognizer();
            // With ItemsListView as the source, the path reads the command from the list view's
            // BindingContext instead of the item. No CommandParameter is set, so the command
            // receives null.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);

            var stack = new StackLayout
            {
                Style = FindStyle("itemsCardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label();
            // A "." path on a string source yields the string itself, so the text is the icon
            // glyph.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            iconLabel.Style = FindStyle("IconLabel");
            // A locally set colour overrides any TextColor the style sets.
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            iconLabel.VerticalOptions = LayoutOptions.Center;
            stack.Children.Add(iconLabel);

            stack.Children.Add(new Label
            {
                Text = caption,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            });

            frame.Content = stack;
            return frame;
        }

        /// <summary>
        /// The page's own resources are checked first. If the key is missing there, the
        /// application's indexer is used, which throws when the key is absent. The cast throws if
        /// the entry is not a Style.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
