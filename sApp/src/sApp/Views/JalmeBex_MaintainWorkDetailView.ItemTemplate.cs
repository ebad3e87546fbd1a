/*
 * Builds in code the view tree for one maintenance-step row. The row is a coloured frame holding a
 * square image on the left and a stack of caption/value rows on the right, all bound to the row's
 * data item. The owning page is kept only so the image tap can reach the list view's view-model
 * command. LoadDataTemplate returns the outer StackLayout, whose BindingContext flows down to
 * every nested element.
 */
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainWorkDetailView : ContentPage
    {
        private sealed class MaintainWorkDetailItemTemplate
        {
            /// <summary>
            /// Used only to reach MaintainWorkDetailListView when binding the image tap command.
            /// </summary>
            private readonly JalmeBex_MaintainWorkDetailView page;

            public MaintainWorkDetailItemTemplate(JalmeBex_MaintainWorkDetailView page)
            {
                this.page = page;
            }

            /// <summary>
            /// Each call builds a brand-new, independent tree, so no view instance is shared
            /// between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Two rows are defined (star, then auto); the frame is placed in row 0 further
                // down.
                var control = new Grid() { HorizontalOptions = LayoutOptions.EndAndExpand };
                control.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                control.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                var orderItem = new StackLayout() { StyleId = "OrderItem" };
                var frmItem = new Frame { Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"] };
                // The card's background follows the item's ChosenColor, so the bound model drives
                // row colouring.
                frmItem.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
                var unitItemView = new StackLayout { StyleId = "frmItem", Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"] };
                // Hidden label that carries the item's Id in the tree without showing it.
                var unitIdLabel = new Label { Style = (Style)Application.Current.Resources["MediumLabelStyle"], IsVisible = false };
                unitIdLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                unitItemView.Children.Add(unitIdLabel);

                var unitStepNameView = new Grid { Margin = new Thickness(3, 3, 3, 3) };
                // The caption column sizes to its text (Auto) and the value takes the remaining
                // width (Star).
                unitStepNameView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                unitStepNameView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                var unitStepNameTitleLabel = new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Bước bảo trì" };
                unitStepNameTitleLabel.VerticalOptions = LayoutOptions.End;
                unitStepNameTitleLabel.HorizontalOptions = LayoutOptions.Start;
                unitStepNameTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
                unitStepNameView.Children.Add(unitStepNameTitleLabel, 0, 0);
                var unitStepNameTextLabel = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"] };
                unitStepNameTextLabel.SetBinding(Label.TextProperty, new Binding("MaintainStepName"));
                unitStepNameTextLabel.VerticalOptions = LayoutOptions.End;
                unitStepNameTextLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                unitStepNameTextLabel.HorizontalTextAlignment = TextAlignment.Start;
                unitStepNameView.Children.Add(unitStepNameTextLabel, 1, 0);
                unitItemView.Children.Add(unitStepNameView);

                var unitIsCompleteView = new Grid { Margin = new Thickness(3, 3, 3, 3) };
                // Column order is reversed compared with the other rows: the caption stretches and
                // the switch column is Auto, which pushes the switch to the right edge.
                unitIsCompleteView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                unitIsCompleteView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                var unitIsCompleteTitleLabel = new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Đã hoàn thành" };
                unitIsCompleteTitleLabel.VerticalOptions = LayoutOptions.End;
                unitIsCompleteTitleLabel.HorizontalOptions = LayoutOptions.Start;
                unitIsCompleteTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
                unitIsCompleteView.Children.Add(unitIsCompleteTitleLabel, 0, 0);
                var unitIsCompleteSwitch = new Switch { };
                // Switch.IsToggled binds two-way by default, so flipping the switch writes back to
                // the item's IsDone.
                unitIsCompleteSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsDone"));
                unitIsCompleteSwitch.VerticalOptions = LayoutOptions.End;
                unitIsCompleteSwitch.HorizontalOptions = LayoutOptions.StartAndExpand;
                unitIsCompleteView.Children.Add(unitIsCompleteSwitch, 1, 0);
                unitItemView.Children.Add(unitIsCompleteView);

                var unitNoteView = new Grid { Margin = new Thickness(3, 3, 3, 3) };
                unitNoteView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                unitNoteView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                var unitNoteTitleLabel = new Label { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Mô tả thêm" };
                unitNoteTitleLabel.VerticalOptions = LayoutOptions.End;
                unitNoteTitleLabel.HorizontalOptions = LayoutOptions.Start;
                unitNoteTitleLabel.HorizontalTextAlignment = TextAlignment.Start;
                unitNoteView.Children.Add(unitNoteTitleLabel, 0, 0);
                var unitNoteTextLabel = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"] };
                unitNoteTextLabel.SetBinding(Label.TextProperty, new Binding("Note"));
                unitNoteTextLabel.VerticalOptions = LayoutOptions.End;
                unitNoteTextLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                // Unlike the step name, the note text is end-aligned within its cell.
                unitNoteTextLabel.HorizontalTextAlignment = TextAlignment.End;
                unitNoteView.Children.Add(unitNoteTextLabel, 1, 0);
                unitItemView.Children.Add(unitNoteView);

                // create imageview
                var imageView = new FFImageLoading.Forms.CachedImage()
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                // Column 0 is set before the image is added to detailGrid; the attached value is
                // read when it joins the grid.
                Grid.SetColumn(imageView, 0);
                imageView.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageURI"));
                // Height and width both track the text stack's Height, so the image stays square
                // and matches the card's text block. Before the first layout Height is -1, which
                // leaves the request unset.
                imageView.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: unitItemView));
                imageView.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: unitItemView));
                // create tap gesture recognizer
                var imgOnClick = new TapGestureRecognizer();
                // The command comes from the list view's BindingContext (the page view model),
                // because the row's own context is the item model, which does not hold the
                // command.
                imgOnClick.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadMaintainWorkDetailPictureCommand", source: page.MaintainWorkDetailListView));
                // The parameter is the row's data item, inherited by orderItem from the row, so
                // the command knows which step the picture is for.
                imgOnClick.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                imageView.GestureRecognizers.Add(imgOnClick);

                // The image goes in the Auto column 0, and the text stack fills the Star column 1.
                var detailGrid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } } };
                detailGrid.Children.Add(imageView);
                Grid.SetColumn(unitItemView, 1);
                detailGrid.Children.Add(unitItemView);
                frmItem.Content = detailGrid;
                control.Children.Add(frmItem);
                orderItem.Children.Add(control);
                // Setting the row after adding is fine, because Grid re-reads the attached
                // property. Row 0 is the star-sized row.
                Grid.SetRow(frmItem, 0);
                // The StackLayout is returned as object, leaving the caller to treat it as the
                // row's root view.
                return orderItem;
            }
        }
    }
}
