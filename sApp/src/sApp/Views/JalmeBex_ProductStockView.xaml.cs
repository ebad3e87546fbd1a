/*
 * Drives a stock page. The page binds to a view model fetched from DependencyService, reloads
 * stock data each time it appears, and then collapses the input and sale lists. A long press on a
 * row toggles a SelectedItem shared by all three row handlers: every row in the matching
 * collection is repainted white with its extras hidden, then the pressed row is painted wheat and
 * shows its extras. LoadStockItemTemplate builds a sale row in code, with edit and delete actions
 * that are visible only while the row's IsDisplayExtra is true and that run commands from the view
 * model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.ViewModels;
using sApp.Models;
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using sApp.Resources;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)] 

    public partial class JalmeBex_ProductStockView : ContentPage
	{
        /// <summary>
        /// DependencyService.Get uses its default global-instance lifetime, so each page created
        /// here gets the same view model, with the same SelectedItem and item collections.
        /// </summary>
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }

        public JalmeBex_ProductStockView()
		{
            // The view model is fetched before InitializeComponent and becomes the BindingContext
            // only afterwards, so the XAML bindings resolve against it once the tree exists.
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            this.BindingContext = VmJalmeBex_ProductStockViewModel;

        }

        public JalmeBex_ProductStockView(string title)
        {
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            // The title is written to the shared view model before binding, so the newest page's
            // title replaces any earlier one.
            VmJalmeBex_ProductStockViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ProductStockViewModel;
        }

        /// <summary>
        /// This is async void, so the list collapse runs only after LoadStockData finishes. Any
        /// exception from the load surfaces on the UI thread instead of reaching a caller.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await VmJalmeBex_ProductStockViewModel.LoadStockData();
            // Collapsing after the reload keeps newly loaded rows from showing up expanded.
            InputListView.CollapseAll();
            SaleListView.CollapseAll();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void TagAsignListView_GestureRecognized(object sender, GestureResult e)
        {
            // The gesture view's BindingContext is the row's data item, so this cast needs each
            // row to be bound to an JalmeBex_T_Tag.
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            // Only a long press changes state. Taps, double taps and any other gesture are
            // ignored.
            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    // If the pressed row is not the current selection, it becomes the selection.
                    // Otherwise the branch below clears the selection, so a second long press on a
                    // row deselects it.
                    if (VmJalmeBex_ProductStockViewModel.SelectedItem != item)
                    {
                        // The Where lambda resets each item as a side effect, and All(c => true)
                        // never fails, so it enumerates the whole sequence. This resets every row,
                        // not just the first.
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; }).All(c => true);
                        VmJalmeBex_ProductStockViewModel.SelectedItem = item;

                        // FirstOrDefault stops at the first Id match, so only that one row is
                        // painted wheat and shows its extras. If item is null, nothing matches and
                        // nothing is painted. Example: with A selected, a long press on B paints
                        // all rows white, then paints B wheat.
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(s => item != null && s.Id == item.Id).Where(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; }).FirstOrDefault();
                    }

                    else
                    {
                        // After clearing the selection, every input row is reset, so nothing stays
                        // highlighted.
                        VmJalmeBex_ProductStockViewModel.SelectedItem = null;
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; }).All(c => true);
                    }

                    break;

                case GestureType.Tap:
                case GestureType.DoubleTap:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The steps match the handler above and also work on InputItems.
        /// </summary>
        private void InStockListView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    if (VmJalmeBex_ProductStockViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; }).All(c => true);
                        VmJalmeBex_ProductStockViewModel.SelectedItem = item;

                        VmJalmeBex_ProductStockViewModel.InputItems.Where(s => s.Id == item.Id).Where(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; }).FirstOrDefault();

                    }

                    else
                    {
                        VmJalmeBex_ProductStockViewModel.SelectedItem = null;
                        VmJalmeBex_ProductStockViewModel.InputItems.Where(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; }).All(c => true);
                    }

                    break;

                case GestureType.Tap:
                case GestureType.DoubleTap:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// This handler is the one that LoadStockItemTemplate attaches, and it works on SaleItems.
        /// It uses the same SelectedItem as the input-list handlers, but it only repaints sale
        /// rows.
        /// </summary>
        private void TagLendListView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (JalmeBex_T_Tag)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    if (VmJalmeBex_ProductStockViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_ProductStockViewModel.SaleItems.Where(c => { c.IsDisplayExtra = false; c.ChosenColor = "White"; return true; }).All(c => true);
                        VmJalmeBex_ProductStockViewModel.SelectedItem = item;

                        // As with the input list, only the first sale row with the pressed item's
                        // Id is highlighted.
                        VmJalmeBex_ProductStockViewModel.SaleItems.Where(s => s.Id == item.Id).Where(c => { c.ChosenColor = "Wheat"; c.IsDisplayExtra = true; return true; }).FirstOrDefault();

                    }

                    else
                    {
                        VmJalmeBex_ProductStockViewModel.SelectedItem = null;
                        VmJalmeBex_ProductStockViewModel.SaleItems.Where(c => { c.ChosenColor = "White"; c.IsDisplayExtra = false; return true; }).All(c => true);
                    }

                    break;

                case GestureType.Tap:
                case GestureType.DoubleTap:
                    break;

                default:
                    break;
            }
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }

		/// <summary>
		/// Keys in the page's own ResourceDictionary take priority. Otherwise the key is looked up
		/// in the application-wide resources.
		/// </summary>
		object GetResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Builds a two-column row: an Auto-width title column and a Star value column that takes
		/// the rest of the width. The value label's binding path is relative to the inherited
		/// BindingContext, which is the row's data item.
		/// </summary>
		Grid CreateInfoRow(string title, string path)
		{
			Grid grid = new Grid { Margin = new Thickness(3) };
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var lb_title = new Label
			{
				Text = title,
				Style = (Style)GetResource("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};

			var lb_value = new Label
			{
				Style = (Style)GetResource("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			lb_value.SetBinding(Label.TextProperty, path);

			grid.Children.Add(lb_title, 0, 0);
			grid.Children.Add(lb_value, 1, 0);

			return grid;
		}

		/// <summary>
		/// Builds one tappable action card placed in the given grid row. The icon colour is taken
		/// from iconColor when set and otherwise comes from the style.
		/// </summary>
		Frame CreateActionFrame(int row, string commandPath, View orderItem, string icon, Color? iconColor, string text)
		{
			var frame = new Frame
			{
				Style = (Style)GetResource("FrameCardViewStyleNoColor"),
				Margin = new Thickness(3)
			};
			Grid.SetRow(frame, row);

			var tapGestureRecognizer = new TapGestureRecognizer();
			// The path starts at SaleListView's BindingContext, so the command is looked up on the
			// page's view model instead of the row item.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: SaleListView));
			// When orderItem is given, the command parameter is that layout's BindingContext,
			// which is the row's data item. When it is null, CommandParameter stays unset.
			if (orderItem != null)
			{
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			}
			frame.GestureRecognizers.Add(tapGestureRecognizer);

			var lb_icon = new Label
			{
				Style = (Style)GetResource("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			if (iconColor.HasValue)
			{
				lb_icon.TextColor = iconColor.Value;
			}
			// A "." binding to the icon string gives the label exactly that string as its text.
			lb_icon.SetBinding(Label.TextProperty, new Binding(".", source: icon));

			var lb_text = new Label
			{
				Text = text,
				Style = (Style)GetResource("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};

			var actionLayout = new StackLayout
			{
				Style = (Style)GetResource("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal
			};
			actionLayout.Children.Add(lb_icon);
			actionLayout.Children.Add(lb_text);

			var outerLayout = new StackLayout();
			outerLayout.Children.Add(actionLayout);

			frame.Content = outerLayout;

			return frame;
		}

		/// <summary>
		/// Builds the sale row view: a gesture wrapper around a data card and an action grid. The
		/// returned object inherits the row item as its BindingContext, which all relative paths
		/// below rely on.
		/// </summary>
		object LoadStockItemTemplate()
		{
			var gesturesView = new GesturesContentView();
			gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
			// Long presses on these rows go to the SaleItems handler, which sets ChosenColor and
			// IsDisplayExtra for the bindings below.
			gesturesView.GestureRecognized += TagLendListView_GestureRecognized;

			// The wrapper registers single tap, long press and double tap. Of these, only long
			// press changes anything in the handler.
			var singleTap = new GestureInterest();
			singleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.SingleTap);
			var longPress = new GestureInterest();
			longPress.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
			var doubleTap = new GestureInterest();
			doubleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);

			var interests = new GestureCollection();
			interests.Add(singleTap);
			interests.Add(longPress);
			interests.Add(doubleTap);
			gesturesView.SetValue(Gestures.InterestsProperty, interests);

			var orderItem = new StackLayout();

			// Row 0 (Star) holds the card and row 1 (Auto) holds the actions, so the actions take
			// up space only while visible.
			Grid itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var cardFrame = new Frame
			{
				Style = (Style)GetResource("FrameCardViewStyleNoColor")
			};
			Grid.SetRow(cardFrame, 0);
			// The card background follows ChosenColor, which the long-press handler switches
			// between "White" and "Wheat".
			cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			var cardLayout = new StackLayout
			{
				Style = (Style)GetResource("CardViewStackLayoutStyle")
			};

			// The hidden label keeps the row's Id in the visual tree without showing it.
			var lb_id = new Label
			{
				Style = (Style)GetResource("MediumLabelStyle"),
				IsVisible = false
			};
			lb_id.SetBinding(Label.TextProperty, "Id");

			cardLayout.Children.Add(lb_id);
			cardLayout.Children.Add(CreateInfoRow("Mã thẻ / QR", "Tag"));
			cardLayout.Children.Add(CreateInfoRow("Nhóm sản phẩm", "ProductKindName"));
			cardLayout.Children.Add(CreateInfoRow("Sản phẩm", "ProductName"));
			cardLayout.Children.Add(CreateInfoRow("Ngày gán nhãn", "TagAsignDateEx"));
			cardLayout.Children.Add(CreateInfoRow("Người gán nhãn", "TagAsignPersonName"));
			cardLayout.Children.Add(CreateInfoRow("Ngày lắp đặt", "SaleDateEx"));
			cardLayout.Children.Add(CreateInfoRow("Người lắp đặt", "ProductSetupPersonName"));
			cardLayout.Children.Add(CreateInfoRow("Nhà sản xuất", "ManufactureName"));
			cardLayout.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));

			var cardOuterLayout = new StackLayout();
			cardOuterLayout.Children.Add(cardLayout);
			cardFrame.Content = cardOuterLayout;

			itemGrid.Children.Add(cardFrame);

			// Three Auto rows are defined, but the frames go into rows 1 and 2, so row 0 stays
			// empty. Hiding the grid via IsDisplayExtra hides both actions together.
			Grid actionGrid = new Grid { BackgroundColor = Color.Transparent };
			Grid.SetRow(actionGrid, 1);
			actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			actionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

			// Edit passes orderItem so it receives the row's data item. Delete passes null and so
			// gets no command parameter.
			actionGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", orderItem, sApp.Favorite.IconFont.Pen, null, "Chỉnh sửa"));
			actionGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeleteCommand", null, sApp.Favorite.IconFont.Delete, Color.Red, "Xóa"));

			itemGrid.Children.Add(actionGrid);

			orderItem.Children.Add(itemGrid);
			// A 1-unit light-gray line, indented 9 from the left, separates this row from the
			// next.
			orderItem.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray, Margin = new Thickness(9, 0, 0, 0) });

			// orderItem becomes the wrapper's content and inherits the row item as its
			// BindingContext. This is the value the edit frame's parameter binding reads.
			gesturesView.Content = orderItem;

			return gesturesView;
		}
    }
}
