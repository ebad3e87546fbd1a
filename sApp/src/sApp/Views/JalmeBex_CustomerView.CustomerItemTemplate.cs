/*
 * Builds the visual tree for one entry of the page's customer list. A gesture-aware container
 * holds a card with four caption and value rows bound to the item's Code, Name, Phone and
 * ProvinceName, plus an edit and delete action area shown only while the item's IsDisplayExtra is
 * true. LoadDataTemplate assembles the tree and hands the repeated pieces to CreateInterest,
 * CreateDetailRow and CreateActionFrame, while GetStyle resolves every named style. The root field
 * must be set before LoadDataTemplate runs, because gesture handling, command bindings and style
 * lookup all reach the owning page through it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Xamarin.Essentials;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;
namespace sApp.Views
{
    public partial class JalmeBex_CustomerView : ContentPage
    {
        private sealed partial class CustomerItemTemplate
        {
            /// <summary>
            /// Owning page; every method except CreateInterest dereferences it, so leaving it null
            /// makes building an item throw NullReferenceException.
            /// </summary>
            internal JalmeBex_CustomerView root;
            /// <summary>
            /// Creates a fresh, unshared tree on each call, so every list entry gets its own
            /// controls; the plain-path bindings resolve against whatever BindingContext the list
            /// assigns to the returned view.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemView = new GesturesContentView();
                itemView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Taps, long presses and double taps on the item all go to the page's handler; the
                // interests collection set just below lists these three gesture types.
                itemView.GestureRecognized += root.ItemsListView_GestureRecognized;
                var interests = new GestureCollection
                {
                    CreateInterest(GestureType.SingleTap),
                    CreateInterest(GestureType.LongPress),
                    CreateInterest(GestureType.DoubleTap)
                };
                itemView.SetValue(Gestures.InterestsProperty, interests);

                // Row 0 (star) holds the detail card and row 1 (auto) holds the action area, so
                // the actions take only the height they need beneath the card.
                var cardGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var detailFrame = new Frame();
                Grid.SetRow(detailFrame, 0);
                detailFrame.Style = GetStyle("FrameCardViewStyleNoColor");
                // The card background follows the item's ChosenColor property, so an item can
                // change its card colour without the template being rebuilt.
                detailFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var detailLayout = new StackLayout { Style = GetStyle("CardViewStackLayoutStyle") };
                detailLayout.Children.Add(CreateDetailRow("Mã khách hàng", "Code"));
                detailLayout.Children.Add(CreateDetailRow("Tên khách hàng", "Name"));
                detailLayout.Children.Add(CreateDetailRow("Số điện thoại", "Phone"));
                detailLayout.Children.Add(CreateDetailRow("Tỉnh thành", "ProvinceName"));
                var detailContainer = new StackLayout();
                detailContainer.Children.Add(detailLayout);
                detailFrame.Content = detailContainer;
                cardGrid.Children.Add(detailFrame);

                var actionGrid = new Grid();
                Grid.SetRow(actionGrid, 1);
                // Four auto rows are declared, but only rows 2 and 3 receive children (edit, then
                // delete); rows 0 and 1 stay empty.
                actionGrid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                };
                actionGrid.BackgroundColor = Color.Transparent;
                // Binding visibility to IsDisplayExtra hides the whole action area for items whose
                // flag is false.
                actionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                // The command paths begin with BindingContext because CreateActionFrame binds
                // against the list view, so the commands come from the list's context rather than
                // from the item. A null colour keeps the icon colour given by the style.
                actionGrid.Children.Add(CreateActionFrame(2, "BindingContext.EditCommand", IconFont.Pen, null, "Chỉnh sửa"));
                actionGrid.Children.Add(CreateActionFrame(3, "BindingContext.DeleteCommand", IconFont.Delete, Color.Red, "Xóa"));
                cardGrid.Children.Add(actionGrid);

                var itemLayout = new StackLayout();
                itemLayout.Children.Add(cardGrid);
                // A one-unit-high light grey box draws the separator under each entry.
                itemLayout.Children.Add(new BoxView { HeightRequest = 1d, BackgroundColor = Color.LightGray });

                itemView.Content = itemLayout;
                return itemView;
            }

            private static GestureInterest CreateInterest(GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// Caption text is fixed, while valuePath is bound against the item. The caption sits
            /// in an auto-width column sized to its text, and the value fills the star column
            /// right-aligned, so captions line up on the left and values on the right.
            /// </summary>
            private Grid CreateDetailRow(string caption, string valuePath)
            {
                var rowGrid = new Grid();
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label();
                Grid.SetColumn(captionLabel, 0);
                captionLabel.Text = caption;
                captionLabel.Style = GetStyle("MediumGrayLabelStyle");
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.End;
                rowGrid.Children.Add(captionLabel);

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.Style = GetStyle("MediumBlackLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                rowGrid.Children.Add(valueLabel);

                return rowGrid;
            }

            /// <summary>
            /// The row argument places the frame inside the action grid. A tap runs the command
            /// found at commandPath on root.ItemsListView, and because no CommandParameter is set,
            /// the command receives null.
            /// </summary>
            private Frame CreateActionFrame(int row, string commandPath, string icon, Color? iconColor, string caption)
            {
                var actionFrame = new Frame();
                Grid.SetRow(actionFrame, row);
                actionFrame.Style = GetStyle("FrameCardViewStyleNoColor");

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.ItemsListView));
                actionFrame.GestureRecognizers.Add(tap);

                var actionLayout = new StackLayout();
                actionLayout.Style = GetStyle("CardViewStackLayoutStyle");
                actionLayout.Orientation = StackOrientation.Horizontal;

                var iconLabel = new Label();
                // A self-path binding whose source is the icon string shows that string itself,
                // the same text a direct assignment would give.
                iconLabel.SetBinding(Label.TextProperty, new Binding(Binding.SelfPath, source: icon));
                iconLabel.Style = GetStyle("IconLabel14");
                // The colour is only set when one is passed; a local value outranks the style's
                // text colour, so otherwise the style decides.
                if (iconColor.HasValue)
                    iconLabel.TextColor = iconColor.Value;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                actionLayout.Children.Add(iconLabel);

                var captionLabel = new Label();
                captionLabel.Text = caption;
                captionLabel.Style = GetStyle("MediumGrayLabelStyle");
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.Center;
                actionLayout.Children.Add(captionLabel);

                var actionContainer = new StackLayout();
                actionContainer.Children.Add(actionLayout);
                actionFrame.Content = actionContainer;
                return actionFrame;
            }

            /// <summary>
            /// Page resources are searched before application resources, so a page entry overrides
            /// an application entry with the same key. A missing key throws KeyNotFoundException
            /// naming the key. An entry that exists but is not a Style comes back as null through
            /// the as cast, and assigning that null leaves the control unstyled rather than
            /// failing.
            /// </summary>
            private Style GetStyle(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value as Style;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value as Style;
                throw new KeyNotFoundException("Resource '" + key + "' was not found.");
            }
        }
    }
}
