using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixHistoryView : ContentPage
    {
        public JalmeBex_ErrorFixHistoryView()
        {
            InitializeComponent();
            // The page's binding context is an anonymous object exposing only these converter
            // members, so page-level bindings can reach them but any command the item template
            // binds to must come from the list view's own binding context.
            BindingContext = new { ConvertValue.ConverToJoin, ConvertValue.ConverEQ ,  ConvertValue.ErrorFixIsDoneName , ConverEditer.ConvertJoutEditerName , ConvertValue.IdxDefaultListView};
        }

        private sealed partial class ErrorHistoryItemTemplate
        {
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                // Looked up once per generated card; it returns null when no page sits among the
                // parent values.
                var listView = FindErrorHistoryListView();

                var errorHistoryItem = new StackLayout { StyleId = "ErrorHistoryItem" };

                var expandTap = new TapGestureRecognizer();
                // The command is resolved through the list view's binding context rather than the
                // item's, because each card's own binding context is the row data object; if the
                // list view is not found the source is null and taps do nothing.
                expandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpandErrorHistoryCommand", source: listView));
                // Passes the tapped row's data object as the parameter, so the expand command
                // knows which card to toggle.
                expandTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: errorHistoryItem));
                errorHistoryItem.GestureRecognizers.Add(expandTap);

                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var summaryFrame = new Frame();
                Grid.SetRow(summaryFrame, 0);
                summaryFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                // Card colour follows the row's ChosenColor, letting the view model highlight the
                // selected or expanded card.
                summaryFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var summaryOuter = new StackLayout();
                var summaryStack = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.Style = FindStyle("MediumLabelStyle");
                // Kept hidden but still bound, so the row's Id stays present in the visual tree
                // without being shown.
                idLabel.IsVisible = false;
                summaryStack.Children.Add(idLabel);

                summaryStack.Children.Add(CreateInfoRow("Tình trạng lỗi", "ProductErrorName"));
                summaryStack.Children.Add(CreateInfoRow("Ngày tiếp nhận", "CollectDateEx"));
                summaryStack.Children.Add(CreateInfoRow("Người tiếp nhận", "CollectPersonName"));
                summaryStack.Children.Add(CreateInfoRow("Sản phẩm", "ProductName"));
                summaryStack.Children.Add(CreateInfoRow("Mã thẻ", "Tag"));
                summaryStack.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));
                summaryStack.Children.Add(CreateInfoRow("Địa chỉ", "CustomerAddress"));
                summaryStack.Children.Add(CreateInfoRow("Người liên hệ", "ContactNameA"));
                summaryStack.Children.Add(CreateInfoRow("SĐT liên hệ", "ContactPhoneA"));

                summaryOuter.Children.Add(summaryStack);
                summaryFrame.Content = summaryOuter;
                itemGrid.Children.Add(summaryFrame);

                var extraGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The link area is shown only while the row's IsDisplayExtra is true, which the
                // expand command is expected to flip.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var detailFrame = new Frame();
                Grid.SetRow(detailFrame, 0);
                detailFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                detailFrame.Margin = new Thickness(3);

                var detailTap = new TapGestureRecognizer();
                // No command parameter is set here, so the detail command cannot learn the row
                // from the parameter and has to work out which repair to open some other way.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewErrorFixDetailCommand", source: listView));
                detailFrame.GestureRecognizers.Add(detailTap);

                var detailOuter = new StackLayout();
                var detailStack = new StackLayout
                {
                    Style = FindStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label();
                // Binds to a constant icon glyph through a source binding instead of setting Text
                // directly.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Details));
                iconLabel.Style = FindStyle("IconLabel14");
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                detailStack.Children.Add(iconLabel);

                var detailLabel = new Label
                {
                    Text = "Xem chi tiết lỗi",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                detailStack.Children.Add(detailLabel);

                detailOuter.Children.Add(detailStack);
                detailFrame.Content = detailOuter;
                extraGrid.Children.Add(detailFrame);
                itemGrid.Children.Add(extraGrid);
                errorHistoryItem.Children.Add(itemGrid);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray
                };
                errorHistoryItem.Children.Add(separator);

                return errorHistoryItem;
            }

            /// <summary>
            /// Builds one caption/value line: caption in an auto-width left column, bound value
            /// right-aligned in the remaining star-width column.
            /// </summary>
            private Grid CreateInfoRow(string caption, string valuePath)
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

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                // The path is relative to the row data object, so a wrong property name fails
                // silently and leaves the value blank.
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.Style = FindStyle("MediumBlackLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(valueLabel);

                return row;
            }

            private object FindErrorHistoryListView()
            {
                // Only the first Page found is searched; later pages among the parent values are
                // ignored.
                foreach (var value in parentValues)
                {
                    if (value is Page page)
                        return page.FindByName<object>("ErrorHistoryListView");
                }
                return null;
            }

            /// <summary>
            /// Checks each parent value's resources in order, so a closer definition of the key
            /// wins over application-wide resources.
            /// </summary>
            private Style FindStyle(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource as Style;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource as Style;
                // A missing key leaves the element with a null style, i.e. default appearance,
                // rather than throwing.
                return null;
            }
        }
    }
}
