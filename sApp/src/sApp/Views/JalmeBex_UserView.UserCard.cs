/*
 * Builds the card template that a list uses to show each user record, with a read-only summary on
 * top and an optional Edit/Delete strip below. The DataTemplate factory runs once per realized
 * cell and assembles a fresh view tree each time: a gesture-aware wrapper, a grid with the
 * coloured card in row 0 and the action strip in row 1, and a thin separator line. The card's
 * labels bind to properties of the item the cell is showing. The two action frames instead bind
 * their tap commands to ItemsListView's binding context, so Edit and Delete run on whatever object
 * that list view is bound to, not on the item. Taps, long presses and double taps on the whole
 * cell go to the page's GesturesContentView_GestureRecognized handler.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource.Extensions;
using ZXing;
using sApp.Favorite;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_UserView : ContentPage
    {
        /// <summary>
        /// Returns a template instead of a finished view, so the list can create as many
        /// independent cell trees as it needs from the same recipe.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // The lambda runs each time the list needs a new cell, so every cell gets its own
            // controls, its own gesture recognizers and its own subscription to the page handler.
            return new DataTemplate(() =>
            {
                // The outermost element of each cell, wrapping everything else so gestures on any
                // part of the cell can be reported together.
                GesturesContentView gesturesContentView = new GesturesContentView();
                gesturesContentView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Every cell subscribes the same page-level handler, so that handler receives
                // gestures from all cells.
                gesturesContentView.GestureRecognized += GesturesContentView_GestureRecognized;
                // Only these three gesture types are registered, so other gestures such as swipes
                // are not reported through this collection.
                gesturesContentView.SetValue(Gestures.InterestsProperty, new GestureCollection
                {
                    new GestureInterest{GestureType = XLabs.Forms.Controls.GestureType.SingleTap},
                    new GestureInterest{GestureType = XLabs.Forms.Controls.GestureType.LongPress},
                    new GestureInterest{GestureType = XLabs.Forms.Controls.GestureType.DoubleTap}
                });

                // Stacks the card grid and, after it, the one-pixel separator, so every cell ends
                // with a dividing line.
                StackLayout stackLayout_Root = new StackLayout();

                // Row 0 takes the remaining height for the card and row 1 sizes to the action
                // strip, so when the strip is hidden row 1 takes up no space.
                Grid grid = new Grid()
                {
                    RowDefinitions =
                    {
                     new RowDefinition{Height=new GridLength(1,GridUnitType.Star)},
                     new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                    },
                    HorizontalOptions= LayoutOptions.EndAndExpand
                };

                // The card frame sits in row 0 of the outer grid; the style comes from the page
                // resources under the key given here.
                Frame frame = new Frame() { Style = (Style)FindResource("FrameCardViewStyleNoColor") };
                Grid.SetRow(frame, 0);
                // The card's background follows the item's ChosenColor, so changing that property
                // recolours the card while the cell is shown.
                frame.SetBinding(BackgroundColorProperty, "ChosenColor");

                StackLayout stackLayout = new StackLayout() { Style = (Style)FindResource("CardViewStackLayoutStyle") };

                // The Id is bound but hidden: it stays in the cell's view tree without appearing
                // on screen.
                Label label_Id = new Label() { Style = (Style)FindResource("MediumLabelStyle"), IsVisible = false };
                label_Id.SetBinding(Label.TextProperty, "Id");
                stackLayout.Children.Add(label_Id);

                #region Tên người dùng
                // Each field row uses the same two-column layout: an Auto column sized to the
                // caption and a Star column that takes the remaining width for the value.
                Grid grid_QualityInspection_ItemCode = new Grid() { Margin = new Thickness(3) };
                grid_QualityInspection_ItemCode.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                grid_QualityInspection_ItemCode.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                #region QualityInspection_ItemCodeName
                // Caption text is fixed Vietnamese ("user name"); captions use the gray style and
                // values the black style to tell them apart.
                Label label_QualityInspection_ItemCodeName = new Label() { Style = (Style)FindResource("MediumGrayLabelStyle"), Text = "Tên người dùng" };
                label_QualityInspection_ItemCodeName.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_ItemCodeName.HorizontalOptions = LayoutOptions.Start;
                label_QualityInspection_ItemCodeName.HorizontalTextAlignment = TextAlignment.Start;
                Grid.SetColumn(label_QualityInspection_ItemCodeName, 0);
                #endregion;

                #region QualityInspection_ItemCodeValue
                // Value labels are placed in column 1 and pushed to the right edge by EndAndExpand
                // and End text alignment, so values line up on the right whatever the caption
                // width.
                Label label_QualityInspection_ItemCodeValue = new Label() { Style = (Style)FindResource("MediumBlackLabelStyle") };
                Grid.SetColumn(label_QualityInspection_ItemCodeValue, 1);
                // Shows the item's Name property; the text updates when the bound item changes
                // that property.
                label_QualityInspection_ItemCodeValue.SetBinding(Label.TextProperty, "Name");
                label_QualityInspection_ItemCodeValue.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_ItemCodeValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                label_QualityInspection_ItemCodeValue.HorizontalTextAlignment = TextAlignment.End;
                #endregion;

                grid_QualityInspection_ItemCode.Children.Add(label_QualityInspection_ItemCodeName);
                grid_QualityInspection_ItemCode.Children.Add(label_QualityInspection_ItemCodeValue);
                stackLayout.Children.Add(grid_QualityInspection_ItemCode);

                #endregion

                #region Mật khẩu
                Grid grid_QualityInspection_ToolsReference = new Grid() { Margin = new Thickness(3) };
                grid_QualityInspection_ToolsReference.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                grid_QualityInspection_ToolsReference.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Caption for the password row ("password").
                Label label_QualityInspection_ToolsReferenceName = new Label() { Style = (Style)FindResource("MediumGrayLabelStyle"), Text = "Mật khẩu" };
                label_QualityInspection_ToolsReferenceName.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_ToolsReferenceName.HorizontalOptions = LayoutOptions.Start;
                label_QualityInspection_ToolsReferenceName.HorizontalTextAlignment = TextAlignment.Start;

                #region QualityInspection_ToolsReferenceName
                Grid.SetColumn(label_QualityInspection_ToolsReferenceName, 0);
                #endregion;

                #region QualityInspection_ToolsReferenceValue
                Label label_QualityInspection_ToolsReferenceValue = new Label() { Style = (Style)FindResource("MediumBlackLabelStyle") };
                Grid.SetColumn(label_QualityInspection_ToolsReferenceValue, 1);
                // The value here is a fixed mask, not a binding, so every card shows the same dots
                // regardless of the item's data.
                label_QualityInspection_ToolsReferenceValue.Text = "••••••";
                label_QualityInspection_ToolsReferenceValue.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_ToolsReferenceValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                label_QualityInspection_ToolsReferenceValue.HorizontalTextAlignment = TextAlignment.End;
                #endregion;

                grid_QualityInspection_ToolsReference.Children.Add(label_QualityInspection_ToolsReferenceName);
                grid_QualityInspection_ToolsReference.Children.Add(label_QualityInspection_ToolsReferenceValue);
                stackLayout.Children.Add(grid_QualityInspection_ToolsReference);
                #endregion

                #region Nhân viên
                Grid grid_QualityInspection_CreatedLocale = new Grid() { Margin = new Thickness(3) };
                grid_QualityInspection_CreatedLocale.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                grid_QualityInspection_CreatedLocale.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Caption for the staff row ("staff").
                Label label_QualityInspection_CreatedLocaleName = new Label() { Style = (Style)FindResource("MediumGrayLabelStyle"), Text = "Nhân viên" };
                label_QualityInspection_CreatedLocaleName.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_CreatedLocaleName.HorizontalOptions = LayoutOptions.Start;
                label_QualityInspection_CreatedLocaleName.HorizontalTextAlignment = TextAlignment.Start;

                #region QualityInspection_CreatedLocaleName
                Grid.SetColumn(label_QualityInspection_CreatedLocaleName, 0);
                #endregion;

                #region QualityInspection_CreatedLocaleValue
                Label label_QualityInspection_CreatedLocaleValue = new Label() { Style = (Style)FindResource("MediumBlackLabelStyle") };
                Grid.SetColumn(label_QualityInspection_CreatedLocaleValue, 1);
                // Shows the item's Staff property in the value column.
                label_QualityInspection_CreatedLocaleValue.SetBinding(Label.TextProperty, "Staff");
                label_QualityInspection_CreatedLocaleValue.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_CreatedLocaleValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                label_QualityInspection_CreatedLocaleValue.HorizontalTextAlignment = TextAlignment.End;
                #endregion;

                grid_QualityInspection_CreatedLocale.Children.Add(label_QualityInspection_CreatedLocaleName);
                grid_QualityInspection_CreatedLocale.Children.Add(label_QualityInspection_CreatedLocaleValue);
                stackLayout.Children.Add(grid_QualityInspection_CreatedLocale);
                #endregion

                #region Nhóm người dùng
                Grid grid_QualityInspection_CreatedBy = new Grid() { Margin = new Thickness(3) };
                grid_QualityInspection_CreatedBy.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                grid_QualityInspection_CreatedBy.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Caption for the user-group row ("user group").
                Label label_QualityInspection_CreatedByName = new Label() { Style = (Style)FindResource("MediumGrayLabelStyle"), Text = "Nhóm người dùng" };
                label_QualityInspection_CreatedByName.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_CreatedByName.HorizontalOptions = LayoutOptions.Start;
                label_QualityInspection_CreatedByName.HorizontalTextAlignment = TextAlignment.Start;

                #region QualityInspection_CreatedByName
                Grid.SetColumn(label_QualityInspection_CreatedByName, 0);
                #endregion;

                #region QualityInspection_CreatedByValue
                Label label_QualityInspection_CreatedByValue = new Label() { Style = (Style)FindResource("MediumBlackLabelStyle") };
                Grid.SetColumn(label_QualityInspection_CreatedByValue, 1);
                // Shows the item's UserGroup property in the value column.
                label_QualityInspection_CreatedByValue.SetBinding(Label.TextProperty, "UserGroup");
                label_QualityInspection_CreatedByValue.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_CreatedByValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                label_QualityInspection_CreatedByValue.HorizontalTextAlignment = TextAlignment.End;
                #endregion;

                grid_QualityInspection_CreatedBy.Children.Add(label_QualityInspection_CreatedByName);
                grid_QualityInspection_CreatedBy.Children.Add(label_QualityInspection_CreatedByValue);
                stackLayout.Children.Add(grid_QualityInspection_CreatedBy);
                #endregion

                #region Ghi chú 
                Grid grid_QualityInspection_CreatedOn = new Grid() { Margin = new Thickness(3) };
                grid_QualityInspection_CreatedOn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                grid_QualityInspection_CreatedOn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Caption for the note row ("note"), the last of the five field rows added to the
                // card.
                Label label_QualityInspection_CreatedOnName = new Label() { Style = (Style)FindResource("MediumGrayLabelStyle"), Text = "Ghi chú" };
                label_QualityInspection_CreatedOnName.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_CreatedOnName.HorizontalOptions = LayoutOptions.Start;
                label_QualityInspection_CreatedOnName.HorizontalTextAlignment = TextAlignment.Start;
                #region QualityInspection_CreatedOnName
                Grid.SetColumn(label_QualityInspection_CreatedOnName, 0);
                #endregion;

                #region QualityInspection_CreatedOnValue
                Label label_QualityInspection_CreatedOnValue = new Label() { Style = (Style)FindResource("MediumBlackLabelStyle") };
                Grid.SetColumn(label_QualityInspection_CreatedOnValue, 1);
                // Shows the item's Note property; long notes share the Star column with no
                // explicit line limit set here.
                label_QualityInspection_CreatedOnValue.SetBinding(Label.TextProperty, "Note");
                label_QualityInspection_CreatedOnValue.VerticalOptions = LayoutOptions.End;
                label_QualityInspection_CreatedOnValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                label_QualityInspection_CreatedOnValue.HorizontalTextAlignment = TextAlignment.End;
                #endregion;

                grid_QualityInspection_CreatedOn.Children.Add(label_QualityInspection_CreatedOnName);
                grid_QualityInspection_CreatedOn.Children.Add(label_QualityInspection_CreatedOnValue);
                stackLayout.Children.Add(grid_QualityInspection_CreatedOn);
                #endregion

                // The field stack is wrapped in one more StackLayout before becoming the frame's
                // content, because a Frame takes a single child.
                StackLayout stackLayout_Frame = new StackLayout();
                stackLayout_Frame.Children.Add(stackLayout);
                frame.Content = stackLayout_Frame;
                grid.Children.Add(frame);

                #region Edit and delete buttons
                // The action strip holds Edit in row 0 and Delete in row 1, both Auto height, with
                // a transparent background so the page shows through between the two buttons.
                Grid grid_Extra = new Grid()
                {
                    RowDefinitions =
                    {
                     new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                     new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)},
                    },
                    BackgroundColor = Color.Transparent
                };
                // Row 1 of the outer grid, directly under the card.
                Grid.SetRow(grid_Extra, 1);
                // Visibility follows the item's IsDisplayExtra, so the item decides per card
                // whether the Edit/Delete strip is shown; when false, the Auto row collapses.
                grid_Extra.SetBinding(IsVisibleProperty, "IsDisplayExtra");
                #region Edit button
                // Edit button: a styled frame with its own margin, made tappable by the recognizer
                // below.
                Frame frame_Edit = new Frame() { Style = (Style)FindResource("FrameCardViewStyleNoColor"), Margin = new Thickness(3) };
                Grid.SetRow(frame_Edit, 0);
                TapGestureRecognizer tapGestureRecognizer_Edit = new TapGestureRecognizer();
                // The binding source is ItemsListView rather than the cell's item, so the path
                // "BindingContext.EditCommand" looks up EditCommand on the list view's binding
                // context; if that context has no such property, the tap has no command to run.
                tapGestureRecognizer_Edit.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditCommand", source: ItemsListView));
                frame_Edit.GestureRecognizers.Add(tapGestureRecognizer_Edit);
                #region EditValue
                StackLayout stackLayout_Edit = new StackLayout() { Style = (Style)FindResource("CardViewStackLayoutStyle") };

                #region IconEdit
                // Horizontal orientation puts the pen icon and the caption side by side on one
                // line.
                stackLayout_Edit.Orientation = StackOrientation.Horizontal;
                Label label_Edit = new Label()
                {
                    Text = IconFont.Pen
                };
                label_Edit.Style = (Style)FindResource("IconLabel14");
                label_Edit.HorizontalOptions = LayoutOptions.Center;
                label_Edit.VerticalOptions = LayoutOptions.Center;
                stackLayout_Edit.Children.Add(label_Edit);
                #endregion

                // Fixed caption "edit", left-aligned next to the icon.
                Label label_EditValue = new Label() { Text = "Chỉnh sửa" };
                label_EditValue.Style = (Style)FindResource("MediumGrayLabelStyle");
                label_EditValue.HorizontalOptions = LayoutOptions.Start;
                label_EditValue.HorizontalTextAlignment = TextAlignment.Start;
                label_EditValue.VerticalOptions = LayoutOptions.Center;
                stackLayout_Edit.Children.Add(label_EditValue);
                stackLayout_Edit.Style = (Style)FindResource("CardViewStackLayoutStyle");
                StackLayout stackLayout_EditFrame = new StackLayout();
                stackLayout_EditFrame.Children.Add(stackLayout_Edit);
                frame_Edit.Content = stackLayout_EditFrame;
                #endregion
                #endregion
                grid_Extra.Children.Add(frame_Edit);
                #region Delete button
                // Delete button: built the same way as Edit and placed in row 1 of the action
                // strip.
                Frame frame_Delete = new Frame() { Style = (Style)FindResource("FrameCardViewStyleNoColor"), Margin = new Thickness(3) };
                Grid.SetRow(frame_Delete, 1);
                TapGestureRecognizer tapGestureRecognizer_Delete = new TapGestureRecognizer();
                // As with Edit, the command is looked up on ItemsListView's binding context, here
                // under DeleteCommand.
                tapGestureRecognizer_Delete.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: ItemsListView));
                frame_Delete.GestureRecognizers.Add(tapGestureRecognizer_Delete);

                #region DeleteValue
                StackLayout stackLayout_Delete = new StackLayout() { Style = (Style)FindResource("CardViewStackLayoutStyle") };


                #region IconDelete
                stackLayout_Delete.Orientation = StackOrientation.Horizontal;
                Label label_Delete = new Label()
                {
                    Text = IconFont.Delete
                };
                label_Delete.Style = (Style)FindResource("IconLabel14");
                // Only the delete icon is coloured red; its caption keeps the gray label style.
                label_Delete.TextColor = Color.Red;
                label_Delete.HorizontalOptions = LayoutOptions.Center;
                label_Delete.VerticalOptions = LayoutOptions.Center;
                stackLayout_Delete.Children.Add(label_Delete);
                #endregion

                // Fixed caption "delete".
                Label label_DeleteValue = new Label() { Text = "Xóa" };
                label_DeleteValue.Style = (Style)FindResource("MediumGrayLabelStyle");
                label_DeleteValue.HorizontalOptions = LayoutOptions.Start;
                label_DeleteValue.HorizontalTextAlignment = TextAlignment.Start;
                label_DeleteValue.VerticalOptions = LayoutOptions.Center;
                stackLayout_Delete.Children.Add(label_DeleteValue);
                stackLayout_Delete.Style = (Style)FindResource("CardViewStackLayoutStyle");
                StackLayout stackLayout_DeleteFrame = new StackLayout();
                stackLayout_DeleteFrame.Children.Add(stackLayout_Delete);
                frame_Delete.Content = stackLayout_DeleteFrame;
                #endregion
                #endregion
                grid_Extra.Children.Add(frame_Delete);
                #endregion
                // The strip is added after the card, and its row assignment (row 1) places it
                // below the card.
                grid.Children.Add(grid_Extra);
                stackLayout_Root.Children.Add(grid);
                // Separator line under each cell: 1 unit high, light gray, inset 3 units from the
                // left.
                stackLayout_Root.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(3, 0, 0, 0)
                });
                // The root stack becomes the gesture wrapper's content, and the wrapper is the
                // view the template returns for the cell.
                gesturesContentView.Content = stackLayout_Root;
                return gesturesContentView;
            });
        }
    }
}
