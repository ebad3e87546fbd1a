/*
 * Builds, in code, the row template for a list of maintenance work steps: each row is a card whose
 * background follows the item's ChosenColor, with a tappable picture on the left and a text panel
 * on the right showing the step name, a done switch and a note. Tapping the picture runs a command
 * taken from the binding context of ErrorFixDetailListView and passes the row's own item. Single
 * taps, long presses and double taps on the text panel go to ErroFixDetail_GestureRecognized.
 * Styles are looked up by key through FindStyle, in the page's resources first and then in the
 * application's.
 */
using FFImageLoading.Forms;
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.DataSource;
using Syncfusion.Licensing;
using Syncfusion.SfDataGrid.XForms;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainView : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each row that is realised, so every row gets its own
        /// view tree. Bindings without a source resolve against that row's item, which becomes the
        /// BindingContext of the returned orderItem.
        /// </summary>
        private DataTemplate CreateMaintainWorkDetailTemplate()
        {
            return new DataTemplate(() =>
            {
                var orderItem = new StackLayout();

                // Row 0 gives the card the remaining height. Row 1 is Auto and nothing is placed
                // in it, so it takes no height.
                var cardGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var frame = new Frame();
                Grid.SetRow(frame, 0);
                // A style key that is not found yields null here, which leaves the frame with its
                // default look.
                frame.Style = FindStyle("FrameCardViewStyleNoColor");
                frame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var contentGrid = new Grid();
                // Column 0 sizes itself to the picture, and column 1 takes the remaining width for
                // the gesture panel.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var frmItem = new StackLayout();

                var image = new CachedImage
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Width and height both follow the text panel's rendered Height, so the picture
                // stays square and as tall as the text. A panel 120 units tall gives a 120 by 120
                // image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

                var pictureTap = new TapGestureRecognizer();
                // The command is read from the list view's BindingContext rather than from the
                // row. The row's own context is the item, so a plain path here would look for the
                // command on the item.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.TakeAndUploadMaintainWorkDetailPictureCommand", source: ErrorFixDetailListView));
                // Binding to orderItem's BindingContext passes the row's item as the command
                // parameter, so the command receives the step the picture belongs to.
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                image.GestureRecognizers.Add(pictureTap);
                contentGrid.Children.Add(image);

                var gesturesView = new GesturesContentView { ExcludeChildren = false };
                Grid.SetColumn(gesturesView, 1);
                // All three gesture kinds listed below raise this one handler, so it has to tell
                // them apart from its event arguments.
                gesturesView.GestureRecognized += ErroFixDetail_GestureRecognized;
                var interests = new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.SingleTap },
                    new GestureInterest { GestureType = GestureType.LongPress },
                    new GestureInterest { GestureType = GestureType.DoubleTap }
                };
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                frmItem.Style = FindStyle("CardViewStackLayoutStyle");
                // OneWayToSource writes the panel's HeightRequest into the item's abc property and
                // never reads abc back into the view.
                frmItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.Style = FindStyle("MediumLabelStyle");
                // Because it is hidden, the Id is bound for each row but never shown.
                idLabel.IsVisible = false;
                frmItem.Children.Add(idLabel);

                var nameGrid = new Grid { Margin = new Thickness(3) };
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameCaption = new Label { Text = "Tên bước" };
                Grid.SetColumn(nameCaption, 0);
                nameCaption.Style = FindStyle("MediumGrayLabelStyle");
                nameCaption.VerticalOptions = LayoutOptions.End;
                nameCaption.HorizontalOptions = LayoutOptions.Start;
                nameCaption.HorizontalTextAlignment = TextAlignment.Start;
                nameGrid.Children.Add(nameCaption);

                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.Style = FindStyle("MediumBlackLabelStyle");
                nameLabel.VerticalOptions = LayoutOptions.End;
                nameLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                nameLabel.HorizontalTextAlignment = TextAlignment.Start;
                nameGrid.Children.Add(nameLabel);
                frmItem.Children.Add(nameGrid);

                var doneGrid = new Grid { Margin = new Thickness(3) };
                doneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                doneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var doneCaption = new Label { Text = "Đã hoàn thành" };
                Grid.SetColumn(doneCaption, 0);
                doneCaption.Style = FindStyle("MediumGrayLabelStyle");
                doneCaption.VerticalOptions = LayoutOptions.End;
                doneCaption.HorizontalOptions = LayoutOptions.Start;
                doneCaption.HorizontalTextAlignment = TextAlignment.Start;
                doneGrid.Children.Add(doneCaption);

                var doneSwitch = new Xamarin.Forms.Switch();
                Grid.SetColumn(doneSwitch, 1);
                // Switch.IsToggled binds TwoWay by default, so flipping the switch writes IsDone
                // back to the item.
                doneSwitch.SetBinding(Xamarin.Forms.Switch.IsToggledProperty, "IsDone");
                doneSwitch.VerticalOptions = LayoutOptions.End;
                doneSwitch.HorizontalOptions = LayoutOptions.StartAndExpand;
                doneGrid.Children.Add(doneSwitch);
                frmItem.Children.Add(doneGrid);

                var noteGrid = new Grid { Margin = new Thickness(3) };
                noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                noteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var noteCaption = new Label { Text = "Mô tả thêm" };
                Grid.SetColumn(noteCaption, 0);
                noteCaption.Style = FindStyle("MediumGrayLabelStyle");
                noteCaption.VerticalOptions = LayoutOptions.End;
                noteCaption.HorizontalOptions = LayoutOptions.Start;
                noteCaption.HorizontalTextAlignment = TextAlignment.Start;
                noteGrid.Children.Add(noteCaption);

                var noteLabel = new Label();
                Grid.SetColumn(noteLabel, 1);
                noteLabel.SetBinding(Label.TextProperty, "Note");
                noteLabel.Style = FindStyle("MediumBlackLabelStyle");
                noteLabel.VerticalOptions = LayoutOptions.End;
                noteLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                noteLabel.HorizontalTextAlignment = TextAlignment.End;
                noteGrid.Children.Add(noteLabel);
                frmItem.Children.Add(noteGrid);

                // The tree nests inside out: the text panel goes into the gesture view in column
                // 1, the content grid into the frame, the frame into card row 0, and the card into
                // the root that the template returns.
                gesturesView.Content = frmItem;
                contentGrid.Children.Add(gesturesView);
                frame.Content = contentGrid;
                cardGrid.Children.Add(frame);
                orderItem.Children.Add(cardGrid);
                return orderItem;
            });
        }

        /// <summary>
        /// Page resources are checked before application resources, so a key defined on this page
        /// takes precedence over the same key defined app-wide. The as cast returns null when the
        /// stored value is not a Style, and so does a key found in neither dictionary.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            // The ?. operator keeps this line from failing when Application.Current is null, and
            // in that case the method returns null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
