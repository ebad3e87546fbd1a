/*
 * Builds, in code, the visual tree for one stock-audit item in a list. LoadDataTemplate wraps a
 * bound card in a gesture-aware view and sends tap, long-press and double-tap gestures to the
 * page's GesturesContentView_GestureRecognized handler. CreateDetailRow produces each
 * caption/value line of the card. FindStyle resolves named styles from the page's resources first,
 * then from the application's. The root field must be set before LoadDataTemplate runs, because
 * the handler subscription dereferences it.
 */
using Syncfusion.ListView.XForms;
using System.Net.Http;
using Xamarin.Forms;
using sApp.Models;
using sApp.Views;
using Newtonsoft.Json.Linq;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;
using Newtonsoft.Json;


using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Syncfusion.DataSource;
using Syncfusion.SfPicker.XForms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockAuditView : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            internal object[] parentValues;
            /// <summary>
            /// Page that owns the gesture handler and is searched first for styles; FindStyle
            /// tolerates null here, but LoadDataTemplate does not.
            /// </summary>
            internal JalmeBex_ProductStockAuditView root;
            /// <summary>
            /// Returns a fresh tree on each call. All bindings are by property path, so they
            /// resolve against whatever item object becomes the tree's BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var tapInterest = new GestureInterest();
                tapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.Tap);
                var longPressInterest = new GestureInterest();
                longPressInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
                var doubleTapInterest = new GestureInterest();
                doubleTapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);

                // One collection holds all three interests, so the single handler receives every
                // gesture kind and must tell them apart itself.
                var interests = new GestureCollection();
                interests.Add(tapInterest);
                interests.Add(longPressInterest);
                interests.Add(doubleTapInterest);

                var contentView = new GesturesContentView();
                contentView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Subscribes to the page instance, so every generated item reports to the same
                // page.
                contentView.GestureRecognized += root.GesturesContentView_GestureRecognized;
                contentView.SetValue(Gestures.InterestsProperty, interests);

                var layout = new StackLayout { Margin = new Thickness(3) };

                // Two rows are defined, but only the star-sized row 0 gets a child; the auto row
                // stays empty and takes no height.
                var grid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var frame = new Frame();
                Grid.SetRow(frame, 0);
                frame.Style = FindStyle("FrameCardViewStyleNoColor");
                // The card's background follows the item's ChosenColor value, set after the style
                // so this binding is the active source for the color.
                frame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var cardLayout = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

                // Carries the item's Id in the tree without showing it.
                var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                cardLayout.Children.Add(idLabel);

                // Each row pairs fixed caption text with a label bound to the named property, e.g.
                // the value label of this row shows the item's Tag.
                cardLayout.Children.Add(CreateDetailRow("Mã thẻ / QR", "Tag"));
                cardLayout.Children.Add(CreateDetailRow("Chủng loại", "ProductKindName"));
                cardLayout.Children.Add(CreateDetailRow("Dòng máy", "ProductModelName"));
                cardLayout.Children.Add(CreateDetailRow("Sản phẩm", "ProductName"));
                cardLayout.Children.Add(CreateDetailRow("Ngày gán nhãn", "TagAsignDateEx"));
                cardLayout.Children.Add(CreateDetailRow("Người gán nhãn", "TagAsignPersonName"));
                cardLayout.Children.Add(CreateDetailRow("Người sở hữu", "ProductOwnerName"));
                cardLayout.Children.Add(CreateDetailRow("Kho sản phẩm", "WarehouseName"));

                var frameLayout = new StackLayout();
                frameLayout.Children.Add(cardLayout);
                frame.Content = frameLayout;

                grid.Children.Add(frame);
                layout.Children.Add(grid);

                // Thin gray separator below the card, indented 9 units from the left edge.
                layout.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(9, 0, 0, 0)
                });

                contentView.Content = layout;
                return contentView;
            }

            /// <summary>
            /// Builds a two-column row: the caption column sizes to its text, and the star column
            /// gives the value the remaining width, right-aligned. Both labels sit at the bottom of
            /// the row, so a wrapped value keeps the caption on its last line.
            /// </summary>
            private Grid CreateDetailRow(string caption, string bindingPath)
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
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, bindingPath);
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Page resources win over application resources with the same key. Returns null when
            /// neither has the key, leaving the control on its default look. An entry with that key
            /// that is not a Style fails the cast with an exception.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return (Style)value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return (Style)value;
                return null;
            }
        }
    }
}
