/*
 * Builds, in code, the list-cell template for received orders. Each cell is a gesture-aware
 * wrapper around a card grid and a gray separator. The card grid holds an order summary frame,
 * bound to the item's fields, and an extra row with a tappable "view details" link. CreateInfoRow
 * builds the caption/value rows inside the summary, and GetStaticStyle resolves every named style.
 * Because all of this runs inside the template factory, a missing style surfaces only when a cell
 * is first realized.
 */
using Corcav.Behaviors;
using Newtonsoft.Json;
using sApp.Favorite;
using Syncfusion.XForms.TabView;
using System.Collections.Generic;
using XLabs.Forms.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace sApp.Views
{
    public partial class sStore_Client_OrderListView : ContentPage
    {
        #region Receive      
        /// <summary>
        /// Bindings created here are relative to each item's BindingContext (Id, OrderNo,
        /// OrderDateEx, OrderStatus, ChosenColor, IsDisplayExtra), except the detail command, which
        /// points at the list view.
        /// </summary>
        private DataTemplate CreateReceiveOrderItemTemplate()
        {
            // The factory runs once per realized cell, so every card gets its own controls and its
            // own subscription to the long-press handler.
            return new DataTemplate(() =>
            {
                // ExcludeChildren is false so gestures made over the child labels and frames still
                // reach this view.
                var gesturesView = new XLabs.Forms.Controls.GesturesContentView
                {
                    ExcludeChildren = false
                };
                // The handler is attached once per created cell and is not detached anywhere in
                // this template.
                gesturesView.GestureRecognized += ReceiveOrderTabView_GestureRecognized;

                // Only tap, long-press and double-tap interests are registered; the handler reacts
                // to the long press.
                var interests = new GestureCollection
                {
                    new GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.SingleTap },
                    new GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.LongPress },
                    new GestureInterest { GestureType = XLabs.Forms.Controls.GestureType.DoubleTap }
                };
                // Interests are attached through the Gestures attached property rather than a
                // property on the view itself.
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                var rootLayout = new StackLayout();

                // The card grid stacks the summary frame in row 0 and the optional extras in row
                // 1.
                var cardGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Row 0 is star-sized so the summary fills the space; row 1 is auto-sized to
                // whatever the extras need.
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Order summary card
                var orderFrame = new Frame
                {
                    Style = GetStaticStyle("FrameCardViewStyleNoColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The card background follows the item's ChosenColor and updates when the item
                // raises a change for that property.
                orderFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
                Grid.SetRow(orderFrame, 0);

                var orderOuterLayout = new StackLayout();
                var orderLayout = new StackLayout
                {
                    Style = GetStaticStyle("itemsCardViewStackLayoutStyle")
                };

                // The Id is bound but kept invisible, so it stays in the cell's visual tree
                // without being shown.
                var idLabel = new Label
                {
                    Style = GetStaticStyle("SmallLabelStyle"),
                    IsVisible = false
                };
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                orderLayout.Children.Add(idLabel);

                // Each call adds one row with fixed caption text and a value bound to the given
                // property path.
                orderLayout.Children.Add(CreateInfoRow("Số phiếu", "OrderNo"));
                orderLayout.Children.Add(CreateInfoRow("Ngày giờ", "OrderDateEx"));
                orderLayout.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

                orderOuterLayout.Children.Add(orderLayout);
                orderFrame.Content = orderOuterLayout;
                cardGrid.Children.Add(orderFrame);

                // Extra actions
                var extraGrid = new Grid
                {
                    BackgroundColor = Color.Transparent
                };
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The whole extras block appears only when the item's IsDisplayExtra is true.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));
                Grid.SetRow(extraGrid, 1);

                var detailFrame = new Frame
                {
                    Style = GetStaticStyle("FrameCardViewStyleNoColor")
                };
                // The detail frame goes into row 1 of the extras grid, so row 0 of that grid has
                // no child.
                Grid.SetRow(detailFrame, 1);

                var detailTap = new TapGestureRecognizer();
                // Setting source to ReceiveItemsListView makes the path resolve against the list
                // view's BindingContext instead of the item. With no CommandParameter set, the
                // command receives null.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ViewReceiveDetailCommand", source: ReceiveItemsListView));
                detailFrame.GestureRecognizers.Add(detailTap);

                var detailOuterLayout = new StackLayout();
                var detailLayout = new StackLayout
                {
                    Style = GetStaticStyle("itemsCardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var detailIconLabel = new Label
                {
                    Style = GetStaticStyle("IconLabel"),
                    TextColor = Color.DarkBlue,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // A "." path with an explicit source binds to the source value itself, so the
                // label text is the IconFont.ViewList glyph.
                detailIconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ViewList));
                detailLayout.Children.Add(detailIconLabel);

                var detailTextLabel = new Label
                {
                    Text = "Xem chi tiết đơn hàng",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                detailLayout.Children.Add(detailTextLabel);

                detailOuterLayout.Children.Add(detailLayout);
                detailFrame.Content = detailOuterLayout;
                extraGrid.Children.Add(detailFrame);
                cardGrid.Children.Add(extraGrid);

                rootLayout.Children.Add(cardGrid);

                // This is a 1-unit gray line under each card, inset 3 units from the left.
                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.Gray,
                    Margin = new Thickness(3d, 0d, 0d, 0d)
                };
                rootLayout.Children.Add(separator);

                // Wrapping the whole tree means a long press anywhere on the card, including its
                // frames and labels, reaches the gesture handler.
                gesturesView.Content = rootLayout;
                return gesturesView;
            });
        }

        /// <summary>
        /// Builds a two-column row. The Auto column sizes to the caption, and the Star column takes
        /// the remaining width so the value can sit right-aligned.
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath)
        {
            var rowGrid = new Grid();
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label
            {
                Text = caption,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            rowGrid.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Style = GetStaticStyle("SmallLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            // The path resolves against the inherited BindingContext, which is the list item of
            // the enclosing cell.
            valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
            Grid.SetColumn(valueLabel, 1);
            rowGrid.Children.Add(valueLabel);

            return rowGrid;
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application's, so a page-level key
        /// shadows an application key of the same name.
        /// </summary>
        private Style GetStaticStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                // The cast throws InvalidCastException if the key exists but holds something other
                // than a Style.
                return (Style)value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }
            // Since this runs inside the template factory, the exception is raised while a cell is
            // being created, not when the template is built.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        #endregion Receive

    }
}
