/*
 * Builds the return-order list page's visuals in code. It loads the page's XAML, looks up the
 * named collection views and search bar, and then constructs status chips and order cards. Each
 * card shows the customer, order time and status of its bound item, and shows a block of action
 * buttons while the item's IsDisplayExtra is true. Taps resolve their commands through the
 * BindingContext of ItemsListView2 or ItemsListView, so __InitComponentRuntime must have assigned
 * those fields before any template is built. Styles are looked up in page resources first and then
 * in application resources.
 */
namespace sApp.Views {
    using Xamarin.Forms;
    
    
    public partial class JalmeBex_ReturnOrderListView : Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            // The XAML has to be loaded first, because the FindByName lookups below can only find
            // elements once they exist in this page's name scope.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_ReturnOrderListView));
            this.ItemsListView2 = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView2");
            this.txtSearchBar = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.SearchBar>(this, "txtSearchBar");
            this.ItemsListView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView");
        }
        
        /// <summary>
        /// The factory lambda runs once per rendered status item, so every item gets its own Frame
        /// and tap recognizer. ItemsListView2 is read when the lambda runs, not when this method is
        /// called.
        /// </summary>
        private DataTemplate CreateStatusItemTemplate() {
            return new DataTemplate(() => {
                var statusItem = new Frame();
                if (statusItem.StyleId == null) {
                    statusItem.StyleId = "StatusItem";
                }
                statusItem.Style = FindStyle("FrameCardViewStyle2");
                // The highlight colour comes from the bound status item's ChosenColor, so
                // selection state lives on the item model rather than in the view.
                statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                statusItem.VerticalOptions = LayoutOptions.Center;
                
                var tapChooseStatus = new TapGestureRecognizer();
                // Inside the template the BindingContext is the status item, so the command is
                // taken from ItemsListView2's BindingContext, which is the list's own context.
                tapChooseStatus.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChooseStatusCommand", source: this.ItemsListView2));
                // The parameter is bound to the frame's current BindingContext, so the command
                // receives whichever status item the frame is displaying at tap time.
                tapChooseStatus.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: statusItem));
                statusItem.GestureRecognizers.Add(tapChooseStatus);
                
                var cardViewStackLayout = new StackLayout();
                cardViewStackLayout.Style = FindStyle("CardViewStackLayoutStyle2");
                cardViewStackLayout.VerticalOptions = LayoutOptions.Center;
                
                var mediumLabel = new Label();
                mediumLabel.SetBinding(Label.TextProperty, "Name");
                mediumLabel.Style = FindStyle("MediumLabelStyle");
                mediumLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                mediumLabel.HorizontalTextAlignment = TextAlignment.Center;
                mediumLabel.VerticalOptions = LayoutOptions.Center;
                
                cardViewStackLayout.Children.Add(mediumLabel);
                statusItem.Content = cardViewStackLayout;
                return statusItem;
            });
        }
        
		/// <summary>
		/// Each call builds a new card tree, not a template. The long-press, double-tap and
		/// single-tap gestures on the card are all routed to GesturesContentView_GestureRecognized.
		/// </summary>
		private View LoadItemTemplate()
		{
			var gesturesView = new XLabs.Forms.Controls.GesturesContentView();
			gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
			gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

			var interests = new XLabs.Forms.Behaviors.GestureCollection
			{
				CreateGestureInterest(XLabs.Forms.Controls.GestureType.LongPress),
				CreateGestureInterest(XLabs.Forms.Controls.GestureType.DoubleTap),
				CreateGestureInterest(XLabs.Forms.Controls.GestureType.SingleTap)
			};
			gesturesView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

			// Row 0 holds the summary frame and row 1 holds the action block. The auto-sized
			// second row takes no height while the action block is hidden.
			var mainGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// The Id is bound but hidden, so it stays in the card's visual tree without being
			// displayed.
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
			// The card uses the same ChosenColor binding as the status chips, so a selected order
			// is tinted the same way.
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
			// IsDisplayExtra on the order item shows or hides all four actions together.
			extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
			// The actions are stacked one per row in this order: view, edit, pay, cancel. Only
			// cancel passes a colour (red); the others pass null and keep the style's text colour.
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

		/// <summary>
		/// The gesture type is set through its bindable property on a fresh GestureInterest.
		/// </summary>
		private static XLabs.Forms.Behaviors.GestureInterest CreateGestureInterest(XLabs.Forms.Controls.GestureType gestureType)
		{
			var interest = new XLabs.Forms.Behaviors.GestureInterest();
			interest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, gestureType);
			return interest;
		}

		/// <summary>
		/// Column 0 is sized to the caption, and column 1 takes the remaining width with the value
		/// right-aligned. For example, ("Khách hàng", "CustomerName") shows that caption on the
		/// left and the item's CustomerName on the right.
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
			// A Binding with a Source but no Path resolves to the source object itself, so the
			// label displays the icon string.
			iconLabel.SetBinding(Label.TextProperty, new Binding { Source = icon });
			// With iconColor null, the colour from the IconLabel14 style is left in place.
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
			// A path such as "BindingContext.DeleteCommand" is resolved against ItemsListView, so
			// the command comes from the list's context. No CommandParameter is set, so the
			// command is invoked with null.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
			frame.GestureRecognizers.Add(tapGesture);
			return frame;
		}

        /// <summary>
        /// The page's resources take precedence over the application's. A key that is missing, or
        /// that maps to a non-Style value, yields null, and assigning a null Style leaves the
        /// element unstyled.
        /// </summary>
        private Style FindStyle(string key) {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value as Style;
            }
            return null;
        }
    }
}
