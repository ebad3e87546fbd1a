/*
 * Builds in code the visual for one error-history entry: a colored card of caption/value rows,
 * with an optional extra section below it that holds a tap target. CreateErrorHistoryItem
 * assembles the tree and calls CreateDetailRow once per field. Both methods resolve named styles
 * through FindStyle. Data bindings without an explicit source resolve against the BindingContext
 * inherited from the returned item. The two commands are bound through ErrorHistoryListView's
 * BindingContext, so they come from the list's context rather than from the entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Runtime.CompilerServices;

namespace sApp.Views
{
    [global::Xamarin.Forms.Xaml.XamlFilePath("App\\iCoffee\\C.Org\\Views\\D.Service\\E.ErrorFix\\ViewHistory\\JalmeBex_ErrorFixWorkHistoryView.xaml")]
    public partial class JalmeBex_ErrorFixWorkHistoryView : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Checks the page's own Resources first so that a page-level style wins; otherwise the key
        /// has to exist in the application resources, and the value is cast to Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns a new element tree on each call; its item bindings only produce values once a
        /// BindingContext reaches the returned StackLayout.
        /// </summary>
        private View CreateErrorHistoryItem()
        {
            var item = new StackLayout { StyleId = "ErrorHistoryItem" };

            var expandTap = new TapGestureRecognizer();
            // The command path starts at the list's BindingContext, so every entry invokes the
            // same command object.
            expandTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ExpandErrorHistoryCommand", source: ErrorHistoryListView));
            // The entry's own data object is passed as the parameter, which tells the shared
            // command which entry was tapped.
            expandTap.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                new Binding("BindingContext", source: item));
            item.GestureRecognizers.Add(expandTap);

            var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            // Row 0 (star) holds the card, and row 1 (auto) holds the extra section, which sizes
            // to its content.
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cardFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(cardFrame, 0);
            // The card color comes from the entry's ChosenColor, while the style's own color
            // setting is left to the style.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

            var cardOuter = new StackLayout();
            var cardContent = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

            // Id is bound but not visible, so it occupies no space in the card.
            var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
            cardContent.Children.Add(idLabel);

            // Each call adds one caption/value row in this order; the second argument is the
            // binding path on the entry data.
            cardContent.Children.Add(CreateDetailRow("Tình trạng lỗi", "ProductErrorName"));
            cardContent.Children.Add(CreateDetailRow("Người tiếp nhận", "CollectPersonName"));
            cardContent.Children.Add(CreateDetailRow("Ngày tiếp nhận", "CollectDateEx"));
            cardContent.Children.Add(CreateDetailRow("Người sửa chữa", "FixPersonName"));
            cardContent.Children.Add(CreateDetailRow("Ngày hoàn thành", "FinishFixDateEx"));
            cardContent.Children.Add(CreateDetailRow("Sản phẩm", "ProductName"));
            cardContent.Children.Add(CreateDetailRow("Mã thẻ", "Tag"));
            cardContent.Children.Add(CreateDetailRow("Khách hàng", "CustomerName"));
            cardContent.Children.Add(CreateDetailRow("Địa chỉ", "CustomerAddress"));
            cardContent.Children.Add(CreateDetailRow("Người liên hệ", "ContactNameA"));
            cardContent.Children.Add(CreateDetailRow("SĐT liên hệ", "ContactPhoneA"));

            cardOuter.Children.Add(cardContent);
            cardFrame.Content = cardOuter;
            itemGrid.Children.Add(cardFrame);

            var extraGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(extraGrid, 1);
            for (int i = 0; i < 4; i++)
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The whole extra section appears only while the entry's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

            var detailFrame = new Frame
            {
                Style = FindStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3)
            };
            Grid.SetRow(detailFrame, 0);

            var detailTap = new TapGestureRecognizer();
            // No CommandParameter is bound here, so this command receives no entry-specific
            // argument.
            detailTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ViewErrorFixDetailCommand", source: ErrorHistoryListView));
            detailFrame.GestureRecognizers.Add(detailTap);

            var detailOuter = new StackLayout();
            var detailContent = new StackLayout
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
            // The "." path binds to the source object itself, so the label text is the
            // IconFont.Details value.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Details));
            detailContent.Children.Add(iconLabel);

            var detailLabel = new Label
            {
                Text = "Xem chi tiết lỗi",
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            detailContent.Children.Add(detailLabel);

            detailOuter.Children.Add(detailContent);
            detailFrame.Content = detailOuter;
            extraGrid.Children.Add(detailFrame);
            itemGrid.Children.Add(extraGrid);

            item.Children.Add(itemGrid);
            // A 1-unit light-gray line separates this entry from the next.
            item.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray });

            return item;
        }

        /// <summary>
        /// Builds a two-column row: the auto-width caption on the left and the star-width value on
        /// the right. The value is end-aligned, so values line up at the right edge regardless of
        /// caption length.
        /// </summary>
        private Grid CreateDetailRow(string caption, string valuePath)
        {
            var row = new Grid { Margin = new Thickness(3) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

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
            Grid.SetColumn(valueLabel, 1);
            // No source is given, so valuePath resolves against the inherited entry data. For
            // example, "Tag" shows that entry's Tag.
            valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
            row.Children.Add(valueLabel);

            return row;
        }
    }
}
