/*
 * Builds, in code, the card shown for one sale order in a list. A gesture-aware wrapper holds a
 * grid with two rows. The top row is a framed card of bound order fields. The bottom row is an
 * extra section, shown only when IsDisplayExtra is true, with a tappable detail frame.
 * CreateInfoRow builds each caption/value line, and GetStyle looks up every named style. All
 * bindings are by path, so each item must expose Id, OrderNo, OrderDateEx, CustomerName,
 * ChosenColor and IsDisplayExtra.
 */
using Xamarin.Forms;
using sApp.Favorite;
using sApp.ViewModels;
using XLabs.Forms.Pages;
using XLabs.Forms.Helpers;
using Rg.Plugins.Popup.Services;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        /// <summary>
        /// Returns a new view tree on each call, so every list item gets its own controls; long
        /// press, double tap and single tap on the card all go to
        /// Order4DeliveredListView_GestureRecognized.
        /// </summary>
        private View CreateSaleOrderItemView()
        {
            var gestureView = new GesturesContentView();
            gestureView.ExcludeChildren = false;
            gestureView.GestureRecognized += Order4DeliveredListView_GestureRecognized;

            var gestures = new GestureCollection();
            gestures.Add(new GestureInterest { GestureType = GestureType.LongPress });
            gestures.Add(new GestureInterest { GestureType = GestureType.DoubleTap });
            gestures.Add(new GestureInterest { GestureType = GestureType.SingleTap });
            gestureView.SetValue(Gestures.InterestsProperty, gestures);

            // The star row holds the order card and the auto row holds the extra section, so the
            // section takes only its own height and none when it is hidden.
            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var orderFrame = new Frame();
            Grid.SetRow(orderFrame, 0);
            orderFrame.Style = GetStyle("FrameCardViewStyleNoColor");
            // The frame style has no colour, so the item's ChosenColor alone sets the card
            // background.
            orderFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var orderOuterStack = new StackLayout();
            var orderStack = new StackLayout
            {
                Style = GetStyle("CardViewStackLayoutStyle")
            };

            var idLabel = new Label();
            idLabel.SetBinding(Label.TextProperty, "Id");
            idLabel.Style = GetStyle("MediumLabelStyle");
            idLabel.IsVisible = false;
            orderStack.Children.Add(idLabel);

            // Each call adds one caption/value line whose value is bound to the given property
            // path on the item.
            orderStack.Children.Add(CreateInfoRow("Số đơn hàng", "OrderNo"));
            orderStack.Children.Add(CreateInfoRow("Ngày đơn hàng", "OrderDateEx"));
            orderStack.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));

            orderOuterStack.Children.Add(orderStack);
            orderFrame.Content = orderOuterStack;
            mainGrid.Children.Add(orderFrame);

            var extraGrid = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(extraGrid, 1);
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Binding visibility to IsDisplayExtra lets the item show or hide the detail section
            // without rebuilding the card.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            var detailFrame = new Frame();
            Grid.SetRow(detailFrame, 0);
            detailFrame.Style = GetStyle("FrameCardViewStyleNoColor");
            detailFrame.Margin = new Thickness(3);

            var detailTap = new TapGestureRecognizer();
            // The command is reached through the named list's own BindingContext rather than the
            // row item, and no CommandParameter is set, so the command receives no item argument
            // from this tap.
            detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Source = this.FindByName<Element>("Order4DeliveredListView"),
                Path = "BindingContext.ViewDetailCommand"
            });
            detailFrame.GestureRecognizers.Add(detailTap);

            var detailOuterStack = new StackLayout();
            var detailStack = new StackLayout
            {
                Style = GetStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label();
            // A binding with a Source and no Path binds the label text to that constant value
            // itself.
            iconLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.BagPersonal });
            iconLabel.Style = GetStyle("IconLabel14");
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            iconLabel.VerticalOptions = LayoutOptions.Center;
            detailStack.Children.Add(iconLabel);

            var detailLabel = new Label
            {
                Text = "Chi tiết đơn hàng",
                Style = GetStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            detailStack.Children.Add(detailLabel);

            detailOuterStack.Children.Add(detailStack);
            detailFrame.Content = detailOuterStack;
            extraGrid.Children.Add(detailFrame);
            mainGrid.Children.Add(extraGrid);

            var rootStack = new StackLayout();
            rootStack.Children.Add(mainGrid);
            // A one-unit light gray line under each card separates neighbouring orders.
            rootStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray
            });

            gestureView.Content = rootStack;
            return gestureView;
        }

        /// <summary>
        /// The caption column sizes to its text and the value column takes the rest, with the value
        /// pushed to the right edge. Both labels are bottom-aligned so they line up when their
        /// styles differ in size.
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath)
        {
            var row = new Grid
            {
                Margin = new Thickness(3)
            };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label
            {
                Text = caption,
                Style = GetStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            row.Children.Add(captionLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueLabel.Style = GetStyle("MediumBlackLabelStyle");
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(valueLabel);

            return row;
        }

        /// <summary>
        /// Page resources take precedence: a key defined on the page overrides the application
        /// entry of the same name. If the key is not on the page, the application dictionary is
        /// used. Either cast throws InvalidCastException if the stored entry is not a Style.
        /// </summary>
        private Style GetStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
