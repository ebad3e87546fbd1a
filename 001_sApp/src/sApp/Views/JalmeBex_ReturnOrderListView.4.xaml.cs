using Syncfusion.ListView.XForms;
using Syncfusion.SfBadgeView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderListView : ContentPage
    {
		public JalmeBex_ReturnOrderListView()
		{
			InitializeComponent();
			this.BindingContextChanged += JalmeBex_ReturnOrderListView_BindingContextChanged;
		}

		/// <summary>
		/// The popups receive this view model, so the filter and sort actions are wired again each
		/// time a non-null binding context is set.
		/// </summary>
		private void JalmeBex_ReturnOrderListView_BindingContextChanged(object sender, EventArgs e)
		{
			if ((sender as JalmeBex_ReturnOrderListView).BindingContext != null)
			{
				var viewModel = ((sender as JalmeBex_ReturnOrderListView).BindingContext as Vm.JalmeBex_ReturnOrderListViewModel);
				viewModel.SyncSaleOrderShowAction = ShowMoreButton;
				viewModel.FilterAction = async () => await CoreUtils.Navigation.OpenPopupAsync(new Popup.JalmeBex_ReturnOrderListFilterPopup(viewModel));
				viewModel.SortAction = async () => await CoreUtils.Navigation.OpenPopupAsync(new Popup.JalmeBex_ReturnOrderListSortPopup(viewModel));
			}
		}

		/// <summary>
		/// The view model calls this to open the panel for one order; the address is shown
		/// upper-cased and left unchanged when the order has none.
		/// </summary>
		private void ShowMoreButton(Model.DMSSaleOrder model)
		{
			if (model.Address != null)
				AddressLabel.Text = model.Address.ToUpper();

			IsShowTransparentGrid = true;
			ShowMore(model);
		}

		/// <summary>
		/// Long press, tap or a left-to-right swipe on any card hides the open action panel.
		/// </summary>
		private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
			if (e.GestureType == XLabs.Forms.Controls.GestureType.LongPress || e.GestureType == XLabs.Forms.Controls.GestureType.Tap || e.GestureType == XLabs.Forms.Controls.GestureType.SwipeLeftToRight)
			{
				CloseMoreButton();
			}
		}

		#region Item template
		/// <summary>
		/// Builds one order card: a gesture wrapper holding the summary in row 0, the action panel
		/// in row 1 and a one-unit separator under them.
		/// </summary>
		private View LoadItemTemplate()
		{
			var gesturesView = new XLabs.Forms.Controls.GesturesContentView();
			// Children stay included in gesture handling, so taps on the action frames inside the
			// card also reach this view.
			gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
			gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

			var interests = new XLabs.Forms.Behaviors.GestureCollection
			{
				CreateGestureInterest(XLabs.Forms.Controls.GestureType.LongPress),
				CreateGestureInterest(XLabs.Forms.Controls.GestureType.DoubleTap),
				CreateGestureInterest(XLabs.Forms.Controls.GestureType.SingleTap)
			};
			gesturesView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

			var mainGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// The Id label is hidden but kept in the card so the order id stays bound with the
			// row.
			var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
			idLabel.SetBinding(Label.TextProperty, "Id");

			var summaryStack = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
			summaryStack.Children.Add(idLabel);
			summaryStack.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));
			summaryStack.Children.Add(CreateInfoRow("Thời gian đặt", "OrderDateEx"));
			summaryStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

			var summaryFrame = new Frame
			{
				Style = FindStyle("FrameCardViewStyleNoColor"),
				Content = new StackLayout { Children = { summaryStack } }
			};
			// The card background follows ChosenColor, so the row state can tint it without
			// rebuilding the template.
			summaryFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
			mainGrid.Children.Add(summaryFrame, 0, 0);

			var extraGrid = new Grid
			{
				BackgroundColor = Color.Transparent,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			// Only rows whose IsDisplayExtra is true show the review, edit, pay and cancel
			// actions.
			extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
			extraGrid.Children.Add(CreateActionFrame("BindingContext.ViewDetailCommand", Favorite.IconFont.ViewList, "Xem lại", null), 0, 0);
			extraGrid.Children.Add(CreateActionFrame("BindingContext.EditCommand", Favorite.IconFont.Pen, "Chỉnh sửa", null), 0, 1);
			extraGrid.Children.Add(CreateActionFrame("BindingContext.PrintCommand", Favorite.IconFont.Lifebuoy, "Thanh toán", null), 0, 2);
			extraGrid.Children.Add(CreateActionFrame("BindingContext.DeleteCommand", Favorite.IconFont.Delete, "Hủy", Color.Red), 0, 3);
			mainGrid.Children.Add(extraGrid, 0, 1);

			var separator = new BoxView
			{
				HeightRequest = 1d,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(3d, 0d, 0d, 0d)
			};

			var content = new StackLayout();
			content.Children.Add(mainGrid);
			content.Children.Add(separator);

			gesturesView.Content = content;
			return gesturesView;
		}

		private static XLabs.Forms.Behaviors.GestureInterest CreateGestureInterest(XLabs.Forms.Controls.GestureType gestureType)
		{
			var interest = new XLabs.Forms.Behaviors.GestureInterest();
			interest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, gestureType);
			return interest;
		}

		/// <summary>
		/// One caption on the left with an auto-width column and the bound value right-aligned in
		/// the remaining width.
		/// </summary>
		private Grid CreateInfoRow(string caption, string valuePath)
		{
			var row = new Grid
			{
				Margin = new Thickness(3d),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};

			var captionLabel = new Label
			{
				Text = caption,
				Style = FindStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};

			var valueLabel = new Label
			{
				Style = FindStyle("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			valueLabel.SetBinding(Label.TextProperty, valuePath);

			row.Children.Add(captionLabel, 0, 0);
			row.Children.Add(valueLabel, 1, 0);
			return row;
		}

		private Frame CreateActionFrame(string commandPath, string icon, string caption, Color? iconColor)
		{
			var iconLabel = new Label
			{
				Style = FindStyle("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// Binding with only a Source and no path yields the icon string itself, so the glyph
			// is fixed per action while still going through the label's style.
			iconLabel.SetBinding(Label.TextProperty, new Binding { Source = icon });
			if (iconColor.HasValue)
				iconLabel.TextColor = iconColor.Value;

			var captionLabel = new Label
			{
				Text = caption,
				Style = FindStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};

			var buttonStack = new StackLayout
			{
				Style = FindStyle("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal,
				Children = { iconLabel, captionLabel }
			};

			var frame = new Frame
			{
				Style = FindStyle("FrameCardViewStyleNoColor"),
				Margin = new Thickness(3d),
				Content = new StackLayout { Children = { buttonStack } }
			};

			var tapGesture = new TapGestureRecognizer();
			// The command path starts with BindingContext because the source is the list view, so
			// each action runs the page view model's command, not one on the row item.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
			frame.GestureRecognizers.Add(tapGesture);
			return frame;
		}

		/// <summary>
		/// Page resources are searched before application resources, so a page style overrides an
		/// app style with the same key; a missing key or a non-Style value gives null.
		/// </summary>
		private Style FindStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
		#endregion

		#region Events
		/// <summary>
		/// Returning true stops the default back navigation; the view model's GoBackCommand decides
		/// where to go.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			var viewModel = this.BindingContext as ViewModels.JalmeBex_ReturnOrderListViewModel;
			viewModel.GoBackCommand.Execute(null);
			return true;
		}
		#endregion
	}
}
