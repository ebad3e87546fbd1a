/*
 * Builds the list cell for one sale-order product entirely in code: a ViewCell whose Grid holds a
 * tappable card and, below it, a hidden row of item actions. The card shows an image next to
 * captioned value rows bound to the item. LoadDataTemplate assembles the tree, calling
 * CreateInfoRow for each caption and value pair, CreateActionButton for each command button and
 * GetStyle for every style. The root field must be set before LoadDataTemplate runs, because
 * gesture handling, the list lookup and style resources all go through it.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class sShop_Shop_SaleOrderViewView
	{
		private sealed partial class ProductItemTemplateLoader
		{
			/// <summary>
			/// The first use is the gesture subscription in LoadDataTemplate, so a null root throws
			/// there before any style is read.
			/// </summary>
			internal sShop_Shop_SaleOrderViewView root;
			internal object[] parentValues;
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				// Each cell gets its own name scope, so the names registered below stay separate
				// for every row of the list.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);

				// Item card
				var orderItem = new Grid
				{
					StyleId = "OrderItem",
					Padding = new Thickness(3),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Star },
						new RowDefinition { Height = GridLength.Auto },
					},
				};
				nameScope.RegisterName("OrderItem", orderItem);

				var gestureView = new GesturesContentView();
				Grid.SetRow(gestureView, 0);
				gestureView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
				gestureView.GestureRecognized += root.GesturesContentView_GestureRecognized;
				var interests = new GestureCollection();
				// All three gesture kinds are registered on one view, and each one raises the same
				// root handler.
				foreach (var gestureType in new[] { GestureType.LongPress, GestureType.DoubleTap, GestureType.SingleTap })
				{
					var interest = new GestureInterest();
					interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
					interests.Add(interest);
				}
				gestureView.SetValue(Gestures.InterestsProperty, interests);

				var card = new Frame { Style = GetStyle("FrameCardViewStyle") };
				// The card background follows the item's ChosenColor, so changing that property
				// recolours the card.
				card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

				var cardGrid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
					},
				};

				var itemStack = new StackLayout { StyleId = "frmItem", Style = GetStyle("itemsCardViewStackLayoutStyle") };
				nameScope.RegisterName("frmItem", itemStack);
				Grid.SetColumn(itemStack, 1);

				var image = new CachedImage { DownsampleWidth = 320, Aspect = Aspect.AspectFill };
				Grid.SetColumn(image, 0);
				image.SetBinding(CachedImage.SourceProperty, "ImageURI");
				// Width and height are both bound to the text column's Height, which keeps the
				// image square and as tall as the text. For example, a 120-unit stack gives a 120
				// by 120 image.
				image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: itemStack));
				image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: itemStack));
				cardGrid.Children.Add(image);

				var lblId = new Label { Style = GetStyle("SmallLabelStyle"), IsVisible = false };
				lblId.SetBinding(Label.TextProperty, "Id");
				itemStack.Children.Add(lblId);
				itemStack.Children.Add(CreateInfoRow("Tên sản phẩm", "Name"));
				var priceInRow = CreateInfoRow("Giá nhập", "PriceIn");
				// The PriceIn row is still built and bound, but it starts hidden.
				priceInRow.IsVisible = false;
				itemStack.Children.Add(priceInRow);
				itemStack.Children.Add(CreateInfoRow("Giá bán", "PriceOutEx"));
				itemStack.Children.Add(CreateInfoRow("Số lượng", "Quantity"));
				itemStack.Children.Add(CreateInfoRow("Trạng thái", "Status"));
				cardGrid.Children.Add(itemStack);

				card.Content = cardGrid;
				gestureView.Content = card;
				orderItem.Children.Add(gestureView);

				// Item actions
				var actionsRow = new Grid { IsVisible = false };
				// The actions row starts hidden, and nothing in this template makes it visible.
				Grid.SetRow(actionsRow, 1);

				// The buttons go in the Auto columns 0, 2 and 4, and the entry fills Star column
				// 3. Star column 1 is left empty and pushes delete away from the quantity
				// controls.
				var actions = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto },
					},
				};

				// Commands are resolved through the list's BindingContext, which is the page
				// model, because the cell's own BindingContext is the product item.
				var itemsListView = root.FindByName<object>("ItemsListView");

				var btnDelete = CreateActionButton(IconFont.Delete, "BindingContext.DeleteItemCommand", itemsListView, orderItem);
				btnDelete.TextColor = Color.Red;
				Grid.SetColumn(btnDelete, 0);
				actions.Children.Add(btnDelete);

				var btnDecrease = CreateActionButton(IconFont.MinusBox, "BindingContext.DecreaseCommand", itemsListView, orderItem);
				Grid.SetColumn(btnDecrease, 2);
				actions.Children.Add(btnDecrease);

				var entQuantity = new Entry
				{
					Style = GetStyle("SmallEntryStyle"),
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					Keyboard = Keyboard.Numeric,
				};
				Grid.SetColumn(entQuantity, 3);
				// Entry.Text binds TwoWay by default, so typed digits are written back to
				// Quantity.
				entQuantity.SetBinding(Entry.TextProperty, "Quantity");
				actions.Children.Add(entQuantity);

				var btnIncrease = CreateActionButton(IconFont.PlusBox, "BindingContext.IncreaseCommand", itemsListView, orderItem);
				Grid.SetColumn(btnIncrease, 4);
				actions.Children.Add(btnIncrease);

				actionsRow.Children.Add(actions);
				orderItem.Children.Add(actionsRow);

				cell.View = orderItem;
				return cell;
			}

			/// <summary>
			/// Builds one row with the caption at the start and the bound value pushed to the end.
			/// </summary>
			Grid CreateInfoRow(string caption, string path)
			{
				var row = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
					},
				};

				var lblCaption = new Label
				{
					Text = caption,
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.End,
				};
				Grid.SetColumn(lblCaption, 0);
				row.Children.Add(lblCaption);

				var lblValue = new Label
				{
					Style = GetStyle("SmallLabelStyle"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalOptions = LayoutOptions.End,
				};
				Grid.SetColumn(lblValue, 1);
				lblValue.SetBinding(Label.TextProperty, path);
				row.Children.Add(lblValue);

				return row;
			}

			Button CreateActionButton(string icon, string commandPath, object commandSource, Grid orderItem)
			{
				var button = new Button { Style = GetStyle("IconButtonRed19") };
				// Binding to "." with the icon string as source makes the button text that icon.
				button.SetBinding(Button.TextProperty, new Binding(".", source: icon));
				button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: commandSource));
				// The parameter is the cell Grid's BindingContext, which is this row's item, so a
				// shared page command knows which product to act on.
				button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
				return button;
			}

			Style GetStyle(string key)
			{
				// The page's resources are checked first, then the application's. If a key is in
				// neither, the indexer throws, and a value that isn't a Style fails the cast.
				if (root.Resources.TryGetValue(key, out object value))
					return (Style)value;
				return (Style)Application.Current.Resources[key];
			}
		}
	}
}
