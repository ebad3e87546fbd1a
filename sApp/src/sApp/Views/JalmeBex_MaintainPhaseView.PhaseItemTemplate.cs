/*
 * Builds in code the visual tree for one maintenance-phase list item. A gesture-aware wrapper
 * holds a card whose rows bind to the item's properties, plus an action panel shown only when
 * IsDisplayExtra is true. LoadDataTemplate is the entry point: its helpers create gesture
 * interests, caption/value rows and action frames, and all styles come from FindStyle. root and
 * parentValues must be assigned before LoadDataTemplate runs, since both are dereferenced there.
 */
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class JalmeBex_MaintainPhaseView : ContentPage
	{
		sealed partial class PhaseItemTemplate
		{
			/// <summary>
			/// Searched in array order by FindStyle: the first VisualElement whose own Resources
			/// hold the key wins over application resources, and entries that are not
			/// VisualElements are skipped.
			/// </summary>
			internal object[] parentValues;
			/// <summary>
			/// Page that supplies the gesture handler and the element named ItemsListView.
			/// </summary>
			internal JalmeBex_MaintainPhaseView root;
			internal object LoadDataTemplate()
			{
				var gesturesView = new GesturesContentView();
				gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
				// Each generated item adds its own subscription to the page handler, so tap,
				// long-press and double-tap on any item reach the same method on root.
				gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;
				var interests = new GestureCollection();
				interests.Add(CreateInterest(GestureType.Tap));
				interests.Add(CreateInterest(GestureType.LongPress));
				interests.Add(CreateInterest(GestureType.DoubleTap));
				gesturesView.SetValue(Gestures.InterestsProperty, interests);

				var container = new StackLayout();

				// Row 0 takes the remaining height for the info card, and row 1 sizes to the
				// action panel.
				var cardGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
				cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var infoFrame = new Frame();
				Grid.SetRow(infoFrame, 0);
				infoFrame.Style = FindStyle("FrameCardViewStyleNoColor");
				// The binding is set after the style, so the item's ChosenColor takes precedence
				// over any background the style would give.
				infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

				var infoStack = new StackLayout();
				infoStack.Style = FindStyle("CardViewStackLayoutStyle");

				var idLabel = new Label();
				idLabel.SetBinding(Label.TextProperty, "Id");
				idLabel.Style = FindStyle("MediumLabelStyle");
				// The Id is bound into the tree but never shown.
				idLabel.IsVisible = false;
				infoStack.Children.Add(idLabel);

				infoStack.Children.Add(CreateDetailRow("Mã đợt bảo trì", CreateValueLabel("Code")));
				infoStack.Children.Add(CreateDetailRow("Tên đợt bảo trì", CreateValueLabel("Name")));
				infoStack.Children.Add(CreateDetailRow("Thứ tự đợt", CreateValueLabel("PhaseOrder")));
				infoStack.Children.Add(CreateDetailRow("Số ngày được bảo trì", CreateValueLabel("NextMaintainDays")));

				var lastInCycleSwitch = new Switch();
				// Switch.IsToggled binds two-way by default, so toggling the switch writes back to
				// the item's IsLastMaintainTimeInCircle.
				lastInCycleSwitch.SetBinding(Switch.IsToggledProperty, "IsLastMaintainTimeInCircle");
				lastInCycleSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
				lastInCycleSwitch.VerticalOptions = LayoutOptions.End;
				infoStack.Children.Add(CreateDetailRow("Đợt bảo trì cuối của chu kỳ", lastInCycleSwitch));

				infoStack.Children.Add(CreateDetailRow("Ghi chú", CreateValueLabel("Note")));

				var infoContent = new StackLayout();
				infoContent.Children.Add(infoStack);
				infoFrame.Content = infoContent;
				cardGrid.Children.Add(infoFrame);

				var actionsGrid = new Grid();
				Grid.SetRow(actionsGrid, 1);
				actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				actionsGrid.BackgroundColor = Color.Transparent;
				// The whole action panel appears or disappears with the item's IsDisplayExtra
				// value.
				actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

				// Inside a cell the binding context is the item, so the commands are read from the
				// list view's BindingContext instead.
				object itemsListView = root.FindByName<object>("ItemsListView");
				// The first argument is the row index, so edit, step and delete stack top to
				// bottom. Only delete passes a color, which makes its icon red.
				actionsGrid.Children.Add(CreateActionFrame(0, itemsListView, "BindingContext.EditCommand", sApp.Favorite.IconFont.Pen, null, "Chỉnh sửa"));
				actionsGrid.Children.Add(CreateActionFrame(1, itemsListView, "BindingContext.UpdateMaintainStepCommand", sApp.Favorite.IconFont.StepForward, null, "Bước bảo trì (checklist)"));
				actionsGrid.Children.Add(CreateActionFrame(2, itemsListView, "BindingContext.DeleteCommand", sApp.Favorite.IconFont.Delete, Color.Red, "Xóa"));

				cardGrid.Children.Add(actionsGrid);
				container.Children.Add(cardGrid);

				var separator = new BoxView();
				separator.HeightRequest = 1.0;
				separator.BackgroundColor = Color.LightGray;
				separator.Margin = new Thickness(3, 0, 0, 0);
				container.Children.Add(separator);

				gesturesView.Content = container;
				return gesturesView;
			}

			GestureInterest CreateInterest(GestureType type)
			{
				var interest = new GestureInterest();
				interest.SetValue(GestureInterest.GestureTypeProperty, type);
				return interest;
			}

			/// <summary>
			/// The right-aligned value label shows whatever the item exposes at path, for example
			/// "Code" or "Note".
			/// </summary>
			Label CreateValueLabel(string path)
			{
				var label = new Label();
				label.SetBinding(Label.TextProperty, path);
				label.Style = FindStyle("MediumBlackLabelStyle");
				label.HorizontalOptions = LayoutOptions.EndAndExpand;
				label.HorizontalTextAlignment = TextAlignment.End;
				label.VerticalOptions = LayoutOptions.End;
				return label;
			}

			/// <summary>
			/// The caption column is auto-sized and the value takes the remaining star width. A
			/// longer caption therefore pushes its value further right.
			/// </summary>
			Grid CreateDetailRow(string caption, View value)
			{
				var row = new Grid { Margin = new Thickness(3) };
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

				Grid.SetColumn(value, 1);
				row.Children.Add(value);
				return row;
			}

			/// <summary>
			/// commandPath is resolved against itemsListView. "BindingContext.EditCommand" reads
			/// EditCommand from the list's context. No CommandParameter is set, so a tap runs the
			/// command with a null parameter.
			/// </summary>
			Frame CreateActionFrame(int row, object itemsListView, string commandPath, string icon, Color? iconColor, string caption)
			{
				var frame = new Frame();
				Grid.SetRow(frame, row);
				frame.Style = FindStyle("FrameCardViewStyleNoColor");
				frame.Margin = new Thickness(3);

				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: itemsListView));
				frame.GestureRecognizers.Add(tap);

				var actionStack = new StackLayout();
				actionStack.Style = FindStyle("CardViewStackLayoutStyle");
				actionStack.Orientation = StackOrientation.Horizontal;

				var iconLabel = new Label();
				// Binding "." to a string source makes the label text the icon string itself.
				iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
				iconLabel.Style = FindStyle("IconLabel14");
				// When iconColor is null, the color from the IconLabel14 style stays in effect.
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

				var content = new StackLayout();
				content.Children.Add(actionStack);
				frame.Content = content;
				return frame;
			}

			/// <summary>
			/// Returns the style from the first matching parent's Resources, otherwise from the
			/// application dictionary. The cast throws if the found value is not a Style.
			/// </summary>
			Style FindStyle(string key)
			{
				foreach (object parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
						return (Style)value;
				}
				return (Style)Application.Current.Resources[key];
			}
		}
	}
}
