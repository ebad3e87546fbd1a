/*
 * Builds the product-kind list item in code as part of a partial page class, along with two
 * helpers. CreateProductKindItemView returns a new gesture-aware view tree on each call. Its card
 * shows code, name and note, and an edit/delete panel appears when the item's IsDisplayExtra is
 * true. Plain bindings resolve against the item's BindingContext, while the two action commands
 * resolve through ItemsListView's BindingContext. Every style is looked up by key through
 * FindStyle, page resources first and then application resources. CloseAllPopup separately empties
 * both Rg popup navigation stacks.
 */
using Newtonsoft.Json;
using sApp.Favorite;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductKindView : ContentPage
	{
        /// <summary>
        /// Empties the popup plugin's PopupStack and ModalStack collections. Each Clear runs only
        /// when its stack holds at least one entry, so calling this with nothing open leaves both
        /// stacks untouched.
        /// </summary>
        public void CloseAllPopup()
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Clear();
            }
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.ModalStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.ModalStack.Clear();
            }
        }

        /// <summary>
        /// Resolves a style from the page's own Resources first, then falls back to the
        /// application-wide dictionary. A missing key at application level makes the indexer throw,
        /// and a value that is not a Style makes either cast throw InvalidCastException.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds a complete, independent item tree per call with no shared state between items.
        /// Bindings without an explicit source resolve against whatever BindingContext the returned
        /// view receives or inherits.
        /// </summary>
        private View CreateProductKindItemView()
        {
            var gestureView = new XLabs.Forms.Controls.GesturesContentView();
            gestureView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
            // Gestures recognized on this view are delivered to
            // GesturesContentView_GestureRecognized.
            gestureView.GestureRecognized += GesturesContentView_GestureRecognized;

            var longPress = new XLabs.Forms.Behaviors.GestureInterest();
            longPress.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
            var doubleTap = new XLabs.Forms.Behaviors.GestureInterest();
            doubleTap.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);
            var singleTap = new XLabs.Forms.Behaviors.GestureInterest();
            singleTap.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
            // The interests collection declares which gesture types the view reports: long press,
            // double tap and single tap. All three are stored on the view through
            // InterestsProperty.
            var interests = new XLabs.Forms.Behaviors.GestureCollection();
            interests.Add(longPress);
            interests.Add(doubleTap);
            interests.Add(singleTap);
            gestureView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

            // Card with code, name and note
            var idLabel = new Label();
            // The Id is bound but hidden, so it stays in the tree without taking visible space.
            idLabel.SetBinding(Label.TextProperty, "Id");
            idLabel.Style = FindStyle("MediumLabelStyle");
            idLabel.IsVisible = false;

            var nameCaption = new Label
            {
                Text = "Tên chủng loại",
                StyleId = "stkStandardWidth"
            };
            Grid.SetColumn(nameCaption, 0);
            // The name caption's WidthRequest tracks its own rendered Width. The code and note
            // captions bind to this same Width, so all three caption columns line up across the
            // card.
            nameCaption.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: nameCaption));
            nameCaption.Style = FindStyle("MediumGrayLabelStyle");
            nameCaption.HorizontalOptions = LayoutOptions.Start;
            nameCaption.HorizontalTextAlignment = TextAlignment.Start;
            nameCaption.VerticalOptions = LayoutOptions.End;

            var codeCaption = new Label { Text = "Mã chủng loại" };
            Grid.SetColumn(codeCaption, 0);
            // Uses nameCaption as the binding source, not itself. The code column is therefore
            // exactly as wide as the name caption.
            codeCaption.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: nameCaption));
            codeCaption.Style = FindStyle("MediumGrayLabelStyle");
            codeCaption.HorizontalOptions = LayoutOptions.Start;
            codeCaption.HorizontalTextAlignment = TextAlignment.Start;
            codeCaption.VerticalOptions = LayoutOptions.End;

            var codeValue = new Label();
            Grid.SetColumn(codeValue, 1);
            codeValue.SetBinding(Label.TextProperty, "Code");
            codeValue.Style = FindStyle("MediumBlackLabelStyle");
            codeValue.HorizontalOptions = LayoutOptions.EndAndExpand;
            codeValue.HorizontalTextAlignment = TextAlignment.End;
            codeValue.VerticalOptions = LayoutOptions.End;

            // Each row grid sizes the caption column to fit (Auto) and gives the value column the
            // remaining space (Star). The value's EndAndExpand pushes it to the right edge.
            var codeGrid = new Grid { Margin = new Thickness(3) };
            codeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            codeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            codeGrid.Children.Add(codeCaption);
            codeGrid.Children.Add(codeValue);

            var nameValue = new Label();
            Grid.SetColumn(nameValue, 1);
            nameValue.SetBinding(Label.TextProperty, "Name");
            nameValue.Style = FindStyle("MediumBlackLabelStyle");
            nameValue.HorizontalOptions = LayoutOptions.EndAndExpand;
            nameValue.HorizontalTextAlignment = TextAlignment.End;
            nameValue.VerticalOptions = LayoutOptions.End;

            var nameGrid = new Grid { Margin = new Thickness(3) };
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            nameGrid.Children.Add(nameCaption);
            nameGrid.Children.Add(nameValue);

            var noteCaption = new Label { Text = "Ghi chú" };
            Grid.SetColumn(noteCaption, 0);
            // Same width link as the code caption, so the note row aligns with the rows above.
            noteCaption.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: nameCaption));
            noteCaption.Style = FindStyle("MediumGrayLabelStyle");
            noteCaption.HorizontalOptions = LayoutOptions.Start;
            noteCaption.HorizontalTextAlignment = TextAlignment.Start;
            noteCaption.VerticalOptions = LayoutOptions.CenterAndExpand;

            var noteValue = new Label();
            Grid.SetColumn(noteValue, 1);
            noteValue.SetBinding(Label.TextProperty, "Note");
            noteValue.Style = FindStyle("MediumBlackLabelStyle");
            noteValue.HorizontalOptions = LayoutOptions.EndAndExpand;
            noteValue.HorizontalTextAlignment = TextAlignment.Start;
            noteValue.VerticalOptions = LayoutOptions.FillAndExpand;
            noteValue.VerticalTextAlignment = TextAlignment.Center;

            var noteGrid = new Grid { Margin = new Thickness(3) };
            noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            noteGrid.Children.Add(noteCaption);
            noteGrid.Children.Add(noteValue);

            // The card stacks, in order, the hidden Id, then the code, name and note rows.
            var cardContent = new StackLayout();
            cardContent.Style = FindStyle("CardViewStackLayoutStyle");
            cardContent.Children.Add(idLabel);
            cardContent.Children.Add(codeGrid);
            cardContent.Children.Add(nameGrid);
            cardContent.Children.Add(noteGrid);

            var cardStack = new StackLayout();
            cardStack.Children.Add(cardContent);

            var cardFrame = new Frame();
            Grid.SetRow(cardFrame, 0);
            cardFrame.Style = FindStyle("FrameCardViewStyleNoColor");
            // The card background follows the item's ChosenColor property. A local value set this
            // way takes precedence over any BackgroundColor in the frame's style.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            cardFrame.Content = cardStack;

            // Edit action
            var editTap = new TapGestureRecognizer();
            // The command binds to EditCommand on ItemsListView's BindingContext, not on the item.
            // No CommandParameter is set, so the command runs with a null parameter.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditCommand", source: ItemsListView));

            var editIcon = new Label();
            // A "." path binds to the source object itself, so the label text is the IconFont.Pen
            // value.
            editIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Pen));
            editIcon.Style = FindStyle("IconLabel14");
            editIcon.HorizontalOptions = LayoutOptions.Center;
            editIcon.VerticalOptions = LayoutOptions.Center;

            var editText = new Label { Text = "Chỉnh sửa" };
            editText.Style = FindStyle("MediumGrayLabelStyle");
            editText.HorizontalOptions = LayoutOptions.Start;
            editText.HorizontalTextAlignment = TextAlignment.Start;
            editText.VerticalOptions = LayoutOptions.Center;

            var editContent = new StackLayout();
            editContent.Style = FindStyle("CardViewStackLayoutStyle");
            editContent.Orientation = StackOrientation.Horizontal;
            editContent.Children.Add(editIcon);
            editContent.Children.Add(editText);

            var editStack = new StackLayout();
            editStack.Children.Add(editContent);

            var editFrame = new Frame();
            Grid.SetRow(editFrame, 0);
            editFrame.Style = FindStyle("FrameCardViewStyleNoColor");
            editFrame.Margin = new Thickness(3);
            // The tap recognizer sits on the frame, so tapping anywhere in the frame, icon or
            // text, fires the command.
            editFrame.GestureRecognizers.Add(editTap);
            editFrame.Content = editStack;

            // Delete action
            var deleteTap = new TapGestureRecognizer();
            // Like the edit action, DeleteCommand comes from the list's BindingContext and is
            // invoked with a null parameter.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: ItemsListView));

            var deleteIcon = new Label();
            deleteIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Delete));
            deleteIcon.Style = FindStyle("IconLabel14");
            // A locally set TextColor outranks the IconLabel14 style, so the delete icon stays
            // red.
            deleteIcon.TextColor = Color.Red;
            deleteIcon.HorizontalOptions = LayoutOptions.Center;
            deleteIcon.VerticalOptions = LayoutOptions.Center;

            var deleteText = new Label { Text = "Xóa" };
            deleteText.Style = FindStyle("MediumGrayLabelStyle");
            deleteText.HorizontalOptions = LayoutOptions.Start;
            deleteText.HorizontalTextAlignment = TextAlignment.Start;
            deleteText.VerticalOptions = LayoutOptions.Center;

            var deleteContent = new StackLayout();
            deleteContent.Style = FindStyle("CardViewStackLayoutStyle");
            deleteContent.Orientation = StackOrientation.Horizontal;
            deleteContent.Children.Add(deleteIcon);
            deleteContent.Children.Add(deleteText);

            var deleteStack = new StackLayout();
            deleteStack.Children.Add(deleteContent);

            var deleteFrame = new Frame();
            // The delete frame takes row 1 of the action grid, directly under the edit frame in
            // row 0.
            Grid.SetRow(deleteFrame, 1);
            deleteFrame.Style = FindStyle("FrameCardViewStyleNoColor");
            deleteFrame.Margin = new Thickness(3);
            deleteFrame.GestureRecognizers.Add(deleteTap);
            deleteFrame.Content = deleteStack;

            // The action grid occupies row 1 of itemGrid and shows only while IsDisplayExtra is
            // true. Its rows are Auto, so when hidden it contributes no height.
            var extraGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(extraGrid, 1);
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            extraGrid.Children.Add(editFrame);
            extraGrid.Children.Add(deleteFrame);

            // Row 0 (Star) holds the card and row 1 (Auto) holds the action panel below it.
            var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            itemGrid.Children.Add(cardFrame);
            itemGrid.Children.Add(extraGrid);

            // The separator is a 1-unit light gray line, indented 3 units from the left.
            var separator = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3d, 0d, 0d, 0d)
            };

            var itemStack = new StackLayout();
            itemStack.Children.Add(itemGrid);
            itemStack.Children.Add(separator);

            // The gesture view wraps both the item grid and the separator, so gestures anywhere on
            // the entry, separator included, reach the handler.
            gestureView.Content = itemStack;
            return gestureView;
        }

    }
}
