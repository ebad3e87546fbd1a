/*
 * Builds, in code, the view that a list shows for each table record: a card bound to the record's
 * code, name, area and note, and an edit/delete strip shown only when the record's IsDisplayExtra
 * is true. LoadDataTemplate assembles the whole item and calls the row, action-frame and interest
 * helpers. Every helper looks up its styles through FindStyle. Long-press, double-tap and
 * single-tap gestures on the item go to GesturesContentView_GestureRecognized. The edit and delete
 * taps run commands taken from ItemsListView's binding context, not from the record.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Syncfusion.ListView.XForms;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableView : ContentPage
    {
        /// <summary>
        /// Creates one fresh view tree on each call. Relative binding paths such as "ChosenColor",
        /// "Code" or "IsDisplayExtra" are resolved against whatever record becomes the view's
        /// BindingContext.
        /// </summary>
        private View LoadDataTemplate()
        {
            var gesturesView = new GesturesContentView();
            gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

            // Each interest is a separate GestureInterest whose GestureTypeProperty is set to one
            // type, so all three gesture types raise the same GestureRecognized handler.
            var interests = new GestureCollection
            {
                CreateInterest(GestureType.LongPress),
                CreateInterest(GestureType.DoubleTap),
                CreateInterest(GestureType.SingleTap)
            };
            gesturesView.SetValue(Gestures.InterestsProperty, interests);

            // Row 0 holds the information card and row 1 holds the action strip. The Auto row
            // takes only the height of the strip's visible content.
            var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Table information card
            var infoFrame = new Frame();
            Grid.SetRow(infoFrame, 0);
            infoFrame.Style = FindStyle("FrameCardViewStyleNoColor");
            // The card background comes from the record's ChosenColor, so the record itself
            // decides the card colour.
            infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            infoFrame.VerticalOptions = LayoutOptions.End;

            var infoStack = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

            var idLabel = new Label();
            idLabel.SetBinding(Label.TextProperty, "Id");
            idLabel.Style = FindStyle("MediumLabelStyle");
            // The Id is bound to a label but hidden, so the record's Id is kept in the visual tree
            // without being displayed.
            idLabel.IsVisible = false;
            infoStack.Children.Add(idLabel);

            infoStack.Children.Add(CreateFieldRow("Mã bàn", "Code"));
            infoStack.Children.Add(CreateFieldRow("Tên bàn", "Name"));
            infoStack.Children.Add(CreateFieldRow("Khu vực bàn", "AreaName"));
            infoStack.Children.Add(CreateFieldRow("Ghi chú", "Note"));

            var infoContainer = new StackLayout();
            infoContainer.Children.Add(infoStack);
            infoFrame.Content = infoContainer;
            mainGrid.Children.Add(infoFrame);

            // Extra actions (edit / delete)
            var extraGrid = new Grid();
            Grid.SetRow(extraGrid, 1);
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.BackgroundColor = Color.Transparent;
            // The strip's visibility follows the record's IsDisplayExtra, so the edit and delete
            // buttons stay hidden until that property becomes true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // The action frames are placed in strip rows 1 and 2, and row 0 has no child. A null
            // iconColor leaves the edit icon with the colour from its style, while the delete icon
            // is forced to red.
            extraGrid.Children.Add(CreateActionFrame(1, IconFont.Pen, "Chỉnh sửa", "BindingContext.EditCommand", null));
            extraGrid.Children.Add(CreateActionFrame(2, IconFont.Delete, "Xóa", "BindingContext.DeleteCommand", Color.Red));

            mainGrid.Children.Add(extraGrid);

            var rootStack = new StackLayout();
            rootStack.Children.Add(mainGrid);

            var separator = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(9d, 0d, 0d, 0d),
                VerticalOptions = LayoutOptions.Start
            };
            rootStack.Children.Add(separator);

            gesturesView.Content = rootStack;
            return gesturesView;
        }

        /// <summary>
        /// Sets the type through SetValue on the bindable GestureTypeProperty, which is what makes
        /// each interest carry its own type.
        /// </summary>
        private static GestureInterest CreateInterest(GestureType type)
        {
            var interest = new GestureInterest();
            interest.SetValue(GestureInterest.GestureTypeProperty, type);
            return interest;
        }

        /// <summary>
        /// Returns a two-column row. The Auto column sizes to the fixed caption, and the Star
        /// column takes the remaining width and right-aligns the bound value given by path.
        /// </summary>
        private Grid CreateFieldRow(string caption, string path)
        {
            var row = new Grid { Margin = new Thickness(3d) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label();
            Grid.SetColumn(captionLabel, 0);
            captionLabel.Text = caption;
            captionLabel.Style = FindStyle("MediumGrayLabelStyle");
            captionLabel.HorizontalOptions = LayoutOptions.Start;
            captionLabel.HorizontalTextAlignment = TextAlignment.Start;
            captionLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(captionLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, path);
            valueLabel.Style = FindStyle("MediumBlackLabelStyle");
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(valueLabel);

            return row;
        }

        private Frame CreateActionFrame(int row, string icon, string caption, string commandPath, Color? iconColor)
        {
            var frame = new Frame();
            Grid.SetRow(frame, row);
            frame.Style = FindStyle("FrameCardViewStyleNoColor");
            frame.Margin = new Thickness(3d);

            var tap = new TapGestureRecognizer();
            // The binding source is ItemsListView, so a path like "BindingContext.DeleteCommand"
            // reads the command from the list view's context. A tap therefore runs the page-level
            // command, not one on the record.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);

            var actionStack = new StackLayout();
            actionStack.Style = FindStyle("CardViewStackLayoutStyle");
            actionStack.Orientation = StackOrientation.Horizontal;

            var iconLabel = new Label();
            // Binding with path "." to the string icon makes the label's text the icon string
            // itself, rendered through the IconLabel14 style.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            iconLabel.Style = FindStyle("IconLabel14");
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            iconLabel.VerticalOptions = LayoutOptions.Center;
            actionStack.Children.Add(iconLabel);

            var captionLabel = new Label();
            captionLabel.Text = caption;
            captionLabel.Style = FindStyle("MediumGrayLabelStyle");
            captionLabel.HorizontalOptions = LayoutOptions.Start;
            captionLabel.HorizontalTextAlignment = TextAlignment.Start;
            captionLabel.VerticalOptions = LayoutOptions.Center;
            actionStack.Children.Add(captionLabel);

            var container = new StackLayout();
            container.Children.Add(actionStack);
            frame.Content = container;

            return frame;
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application's dictionary
        /// only when the page has none or lacks the key. The fallback uses the indexer, so a key
        /// missing from both dictionaries fails instead of returning null, and a value that is not
        /// a Style fails the cast.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
