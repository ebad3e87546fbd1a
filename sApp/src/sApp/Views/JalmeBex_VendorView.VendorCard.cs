/*
 * Builds the vendor list's cards in code and lets the user select one card at a time.
 * LoadDataTemplate builds each card inside a gesture-aware content view. The card's info frame
 * takes its background from the item's ChosenColor, and its edit/delete grid takes its visibility
 * from IsDisplayExtra. The page's gesture handler rewrites those two properties across the view
 * model's Items, so selection is held both in the items and in SelectedItem. Styles come from the
 * page's resources first and the application's second.
 */
using System.Linq;
using sApp.Favorite;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace sApp.Views
{
	public partial class JalmeBex_VendorView : ContentPage
	{
        /// <summary>
        /// Must be assigned before the first gesture arrives, because the handler reads Items and
        /// SelectedItem from it without a null check.
        /// </summary>
        public JalmeBex_VendorViewModel VmJalmeBex_VendorViewModel { get; set; }

        /// <summary>
        /// Runs for every card, because each card built by LoadDataTemplate subscribes this method
        /// and passes itself as sender.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tapped view's BindingContext must be an JalmeBex_T_Vendor, or the cast throws.
            JalmeBex_T_Vendor item = (JalmeBex_T_Vendor)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    {
                        // All stops at the first false, so each lambda returns true to make sure
                        // every item is reset before the new selection is marked.
                        VmJalmeBex_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                        VmJalmeBex_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        VmJalmeBex_VendorViewModel.SelectedItem = item;

                        // Looks the item up again by Id, so an item with the same Id must be in
                        // Items or FirstOrDefault yields null and the assignment throws.
                        VmJalmeBex_VendorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmJalmeBex_VendorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";


                        break;
                    }

                case GestureType.SingleTap:
                    {
                        // A reference comparison. Tapping card A selects it (Wheat, buttons
                        // shown), tapping A again clears every card, and tapping B while A is
                        // selected moves the selection to B.
                        if (VmJalmeBex_VendorViewModel.SelectedItem == item)
                        {
                            VmJalmeBex_VendorViewModel.SelectedItem = null;

                            VmJalmeBex_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                        }
                        else
                        {
                            VmJalmeBex_VendorViewModel.Items.All(c => { c.IsDisplayExtra = false; return true; });
                            VmJalmeBex_VendorViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });

                            VmJalmeBex_VendorViewModel.SelectedItem = item;
                            VmJalmeBex_VendorViewModel.Items.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                            VmJalmeBex_VendorViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";

                        }


                        break;
                    }

                // Registered in the card's interests but changes no state.
                case GestureType.DoubleTap:
                    break;

            }



        }

		private sealed partial class VendorCardTemplate
		{
			/// <summary>
			/// Each call returns a new card view whose BindingContext is later set to one vendor
			/// item, and all bindings below resolve against it.
			/// </summary>
			internal object LoadDataTemplate()
			{
				GesturesContentView cardView = new GesturesContentView();
				cardView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
				// root is the page instance, so the handler can reach the page's view model from
				// any card.
				cardView.GestureRecognized += root.GesturesContentView_GestureRecognized;
				cardView.SetValue(Gestures.InterestsProperty, new GestureCollection
				{
					new GestureInterest { GestureType = GestureType.SingleTap },
					new GestureInterest { GestureType = GestureType.LongPress },
					new GestureInterest { GestureType = GestureType.DoubleTap }
				});

				Label idLabel = new Label
				{
					Style = FindStyle("MediumLabelStyle"),
					IsVisible = false
				};
				// The Id is bound but hidden, so it takes no visible space in the card.
				idLabel.SetBinding(Label.TextProperty, "Id");

				StackLayout headerView = new StackLayout
				{
					Style = FindStyle("CardViewStackLayoutStyle"),
					Children = {
						idLabel,
						CreateFieldRow("Mã NCC", "Code"),
						CreateFieldRow("Tên NCC", "Name"),
						CreateFieldRow("Ghi chú", "Note")
					}
				};

				Frame infoFrame = new Frame
				{
					Style = FindStyle("FrameCardViewStyleNoColor"),
					Content = new StackLayout { Children = { headerView } }
				};
				// The gesture handler sets ChosenColor to White for every item and to Wheat for
				// the selected one, which highlights the selected card.
				infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

				Frame buttonEditView = CreateActionButton("BindingContext.EditCommand", IconFont.Pen, "Chỉnh sửa", null);
				Frame buttonDeleteView = CreateActionButton("BindingContext.DeleteCommand", IconFont.Delete, "Xóa", Color.Red);

				Grid actionsGrid = new Grid
				{
					RowDefinitions = {
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					},
					BackgroundColor = Color.Transparent
				};
				// Only the item whose IsDisplayExtra is true shows its edit and delete buttons.
				actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
				// The grid has three Auto rows, row 0 stays empty, and the two buttons go in rows
				// 1 and 2.
				actionsGrid.Children.Add(buttonEditView, 0, 1);
				actionsGrid.Children.Add(buttonDeleteView, 0, 2);

				Grid mainGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.EndAndExpand,
					RowDefinitions = {
						new RowDefinition { Height = GridLength.Star },
						new RowDefinition { Height = GridLength.Auto }
					}
				};
				mainGrid.Children.Add(infoFrame, 0, 0);
				mainGrid.Children.Add(actionsGrid, 0, 1);

				StackLayout body = new StackLayout
				{
					Margin = 3,
					Children = { mainGrid, new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray, Margin = new Thickness(3, 0, 0, 0) } },
				};

				cardView.Content = body;
				return cardView;
			}

			/// <summary>
			/// Places a fixed caption in the Auto-width left column and a value bound to path in
			/// the star-width right column, both aligned to the bottom.
			/// </summary>
			private Grid CreateFieldRow(string caption, string path)
			{
				Grid row = new Grid
				{
					Margin = 3,
					ColumnDefinitions = {
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};
				Label captionLabel = new Label
				{
					Text = caption,
					Style = FindStyle("MediumGrayLabelStyle"),
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.End,
				};
				Label valueLabel = new Label
				{
					Style = FindStyle("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalOptions = LayoutOptions.End,
				};
				valueLabel.SetBinding(Label.TextProperty, path);
				row.Children.Add(captionLabel, 0, 0);
				row.Children.Add(valueLabel, 1, 0);
				return row;
			}

			private Frame CreateActionButton(string commandPath, string icon, string caption, Color? iconColor)
			{
				Frame button = new Frame
				{
					Style = FindStyle("FrameCardViewStyleNoColor"),
					Margin = 3
				};
				TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
				// The binding source is the list view, not the card, so the path resolves the
				// command on the list view's BindingContext. No CommandParameter is set.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.ItemsListView));
				button.GestureRecognizers.Add(tapGestureRecognizer);

				Label iconLabel = new Label
				{
					Style = FindStyle("IconLabel14"),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
				};
				// With null, the icon keeps the colour from the IconLabel14 style.
				if (iconColor.HasValue)
				{
					iconLabel.TextColor = iconColor.Value;
				}
				// Path "." with a string source binds the icon text to the string itself.
				iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));

				StackLayout buttonLayout = new StackLayout
				{
					Style = FindStyle("CardViewStackLayoutStyle"),
					Orientation = StackOrientation.Horizontal,
					Children = {
						iconLabel,
						new Label
						{
							Text = caption,
							Style = FindStyle("MediumGrayLabelStyle"),
							HorizontalOptions = LayoutOptions.Start,
							HorizontalTextAlignment = TextAlignment.Start,
							VerticalOptions = LayoutOptions.Center,
						}
					}
				};
				button.Content = new StackLayout { Children = { buttonLayout } };
				return button;
			}

			/// <summary>
			/// A key missing from both dictionaries makes the Application indexer throw, and a
			/// resource that is not a Style makes the cast throw.
			/// </summary>
			private Style FindStyle(string key)
			{
				if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
				{
					return (Style)value;
				}
				return (Style)Application.Current.Resources[key];
			}
		}
	}
}
