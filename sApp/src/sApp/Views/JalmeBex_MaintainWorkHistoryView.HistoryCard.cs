/*
 * Builds, in code, the visual tree for one entry of a maintenance-history list. Each entry is a
 * card of caption/value rows bound to the entry's properties, plus an extra area below it with a
 * link to the maintenance details. LoadDataTemplate assembles the card, calling CreateInfoRow for
 * each field and FindStyle for every named style. Taps are bound to commands on the list view's
 * BindingContext, so the page's view model handles them while each row reads from its own item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Favorite;
using sApp.Model;
using sApp.ViewModels;


namespace sApp.Views
{
    public partial class JalmeBex_MaintainWorkHistoryView : ContentPage
    {
        private object LoadDataTemplate()
        {
            var maintainWorkHistoryItem = new StackLayout { StyleId = "MaintainWorkHistoryItem" };
            // The list view is used as the binding source so that the command paths below resolve
            // against the page's view model rather than against the list item.
            var listView = this.FindByName<object>("MaintainWorkHistoryListView");

            var expandTap = new TapGestureRecognizer();
            expandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpandMaintainWorkHistoryCommand", source: listView));
            // The parameter comes from the item layout's own BindingContext, which is the list
            // entry, so the expand command learns which entry was tapped.
            expandTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: maintainWorkHistoryItem));
            maintainWorkHistoryItem.GestureRecognizers.Add(expandTap);

            // Row 0 (star height) holds the always-visible card and row 1 (auto height) holds the
            // extra area.
            var contentGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cardFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            // The card's background follows the entry's ChosenColor, so the view model can recolor
            // an entry by changing that property.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            Grid.SetRow(cardFrame, 0);

            var infoLayout = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
            // The Id is bound but kept invisible; it adds no visible row to the card.
            var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");
            infoLayout.Children.Add(idLabel);
            // Each call adds one caption/value line, with the caption fixed here and the value
            // bound to the named property of the entry.
            infoLayout.Children.Add(CreateInfoRow("Đợt bảo trì", "MaintainPhaseName"));
            infoLayout.Children.Add(CreateInfoRow("Người bảo trì", "MaintainPersonName"));
            infoLayout.Children.Add(CreateInfoRow("Ngày bảo trì", "MaintainDateEx"));
            infoLayout.Children.Add(CreateInfoRow("Ngày hoàn thành", "FinishDateEx"));
            infoLayout.Children.Add(CreateInfoRow("Sản phẩm", "ProductName"));
            infoLayout.Children.Add(CreateInfoRow("Mã thẻ", "Tag"));
            infoLayout.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));
            infoLayout.Children.Add(CreateInfoRow("Địa chỉ", "CustomerAddress"));
            infoLayout.Children.Add(CreateInfoRow("Người liên hệ", "ContactNameA"));
            infoLayout.Children.Add(CreateInfoRow("SĐT liên hệ", "ContactPhoneA"));

            var cardLayout = new StackLayout();
            cardLayout.Children.Add(infoLayout);
            cardFrame.Content = cardLayout;
            contentGrid.Children.Add(cardFrame);

            var extraGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(extraGrid, 1);
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The extra area is shown only while the entry's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            var detailFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor"), Margin = new Thickness(3) };
            Grid.SetRow(detailFrame, 0);
            var detailTap = new TapGestureRecognizer();
            // Unlike expandTap, no CommandParameter is bound here, so the detail command receives
            // the default null parameter.
            detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewMaintainWorkDetailCommand", source: listView));
            detailFrame.GestureRecognizers.Add(detailTap);

            var detailLayout = new StackLayout
            {
                Style = FindStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label
            {
                Style = FindStyle("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding with path "." to the IconFont.Details source makes the label's text that
            // value itself.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Details));
            detailLayout.Children.Add(iconLabel);

            var detailLabel = new Label
            {
                Text = "Xem chi tiết bảo trì",
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            detailLayout.Children.Add(detailLabel);

            var detailContent = new StackLayout();
            detailContent.Children.Add(detailLayout);
            detailFrame.Content = detailContent;
            extraGrid.Children.Add(detailFrame);
            contentGrid.Children.Add(extraGrid);

            maintainWorkHistoryItem.Children.Add(contentGrid);
            // A 1-unit light gray line separates this entry from the next.
            maintainWorkHistoryItem.Children.Add(new BoxView { HeightRequest = 1d, BackgroundColor = Color.LightGray });
            return maintainWorkHistoryItem;
        }

        /// <summary>
        /// Builds a two-column row: the Auto column sizes to the caption, and the Star column takes
        /// the remaining width with the value right-aligned. The path binding resolves against the
        /// BindingContext inherited from the list entry.
        /// </summary>
        private Grid CreateInfoRow(string caption, string path)
        {
            var row = new Grid { Margin = new Thickness(3) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            row.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Style = FindStyle("MediumBlackLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, path);
            Grid.SetColumn(valueLabel, 1);
            row.Children.Add(valueLabel);

            return row;
        }

        /// <summary>
        /// Looks up a style first in the page's resources, then in the application's. It returns
        /// null when the key is in neither place or the stored value is not a Style. A null Style
        /// leaves the control with its default look.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
