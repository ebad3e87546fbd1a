/*
 * Builds the order-detail page entirely in code. It sets page-level bindings and an Appearing
 * behavior, registers platform and device font resources, then fills an eight-row outer grid with
 * a header bar, order fields, a product data grid and a vertical status step bar. Three helpers
 * (CreateSectionLabel, CreateInfoRow, CreateColumn) build the repeated pieces, and each style or
 * color lookup goes through GetStaticResource. Most bindings resolve against the page's
 * BindingContext. The step bar is the exception: it is given its own view model, so its items come
 * from there.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

using sApp.Favorite;

using Syncfusion.XForms.ProgressBar;
using SfDataGrid = Syncfusion.SfDataGrid.XForms.SfDataGrid;
using GridTextColumn = Syncfusion.SfDataGrid.XForms.GridTextColumn;
using ColumnSizer = Syncfusion.SfDataGrid.XForms.ColumnSizer;
using GridSelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode;

namespace sApp.Views
{
	public partial class JalmeBex_SaleOrderDetailView : ContentPage
	{
		#region Layout

		void InitializeComponent ()
		{
			SetDynamicResource (BackgroundColorProperty, "PageBackgroundColor");
			this.SetBinding (IsBusyProperty, "IsBusy");
			Title = "Đặt hàng";

			// Turns the page's Appearing event into a call of the bound LoadPrintDataCommand, so
			// the load runs each time the page appears, not just once.
			var appearingCommand = new Corcav.Behaviors.EventToCommand ();
			appearingCommand.SetValue (Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
			appearingCommand.SetBinding (Corcav.Behaviors.EventToCommand.CommandProperty, "LoadPrintDataCommand");
			var behaviors = new Corcav.Behaviors.BehaviorCollection ();
			behaviors.Add (appearingCommand);
			SetValue (Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

			// OnPlatform picks a value at runtime; with these settings the grid font is
			// "Arial.ttf" on Android and "Samantha.ttf" on iOS.
			var fontFamilyName = new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" };
			Resources.Add ("FontFamilyName", fontFamilyName);
			var gridFontSizeOnPlatform = new OnPlatform<double> { Android = 14d, iOS = 12d };
			Resources.Add ("GridFontSizeOnPlatForm", gridFontSizeOnPlatform);
			// OnIdiom picks by device type, giving 14 on a phone and 24 on a tablet; this is the
			// size the product grid uses below.
			var gridFontSizeOnDevice = new OnIdiom<double> { Phone = 14d, Tablet = 24d };
			Resources.Add ("GridFontSizeOnDevice", gridFontSizeOnDevice);

			// Row 4 is the only Star row, so the product grid takes whatever height is left. The
			// other rows size to their content.
			grdAll = new Grid {
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// Header bar
			var headerGrid = new Grid {
				VerticalOptions = LayoutOptions.FillAndExpand,
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			var backButton = new Button {
				Text = IconFont.ArrowLeft,
				Style = GetStaticResource<Style> ("IconButtonPrimary24"),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// The back arrow runs the view model's CloseCommand rather than handling a click here.
			backButton.SetBinding (Button.CommandProperty, "CloseCommand");
			Grid.SetColumn (backButton, 0);
			headerGrid.Children.Add (backButton);

			var titleLabel = new Label {
				Text = "Chi tiết đơn hàng",
				Style = GetStaticResource<Style> ("LargeLabelStyle2"),
				TextColor = GetStaticResource<Color> ("SecondaryTextColor"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn (titleLabel, 1);
			headerGrid.Children.Add (titleLabel);

			var header = new StackLayout {
				BackgroundColor = GetStaticResource<Color> ("PrimaryColor"),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			header.Children.Add (headerGrid);
			Grid.SetRow (header, 0);
			grdAll.Children.Add (header);

			// Order information
			grdAll.Children.Add (CreateSectionLabel ("Thông tin đơn hàng ", new Thickness (3d, 3d, 3d, 0d), 1));

			// The three fields read from SelectedItem, so they show blank until the view model
			// sets it.
			var orderInfo = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness (3d)
			};
			orderInfo.Children.Add (CreateInfoRow ("Mã đơn hàng: ", "SelectedItem.OrderNo"));
			orderInfo.Children.Add (CreateInfoRow ("Ngày đơn hàng: ", "SelectedItem.OrderDateEx"));
			orderInfo.Children.Add (CreateInfoRow ("Tổng số tiền: ", "SelectedItem.TotalAmountEx"));
			Grid.SetRow (orderInfo, 2);
			grdAll.Children.Add (orderInfo);

			// Product list
			grdAll.Children.Add (CreateSectionLabel ("Danh sách sản phẩm", new Thickness (3d, 9d, 3d, 0d), 3));

			// The implicit conversion resolves the OnPlatform value for the running platform. For
			// example, it yields "Arial.ttf" on Android.
			string gridFontFamily = fontFamilyName;
			double gridFontSize = gridFontSizeOnDevice;

			// With AutoGenerateColumns off, only the four columns added below appear, whatever
			// properties the items have. SelectionMode None keeps rows from being selected.
			dataGrid = new SfDataGrid {
				Margin = new Thickness (3d),
				AllowGroupExpandCollapse = true,
				AllowDraggingColumn = true,
				AllowSorting = true,
				RowHeight = 20d,
				SelectionMode = GridSelectionMode.None,
				ColumnSizer = ColumnSizer.Star,
				AutoGenerateColumns = false
			};
			Grid.SetRow (dataGrid, 4);
			dataGrid.SetBinding (SfDataGrid.ItemsSourceProperty, "DetailItems");
			dataGrid.Columns.Add (CreateColumn ("Tên hàng", "Name", ColumnSizer.Star, TextAlignment.Start, gridFontFamily, gridFontSize));
			// Passing null alignment leaves the unit column at the grid's default alignment; the
			// numeric columns are right-aligned with End.
			dataGrid.Columns.Add (CreateColumn ("ĐVT", "UnitName", ColumnSizer.Auto, null, gridFontFamily, gridFontSize));
			dataGrid.Columns.Add (CreateColumn ("Số lượng", "QuantityEx", ColumnSizer.Auto, TextAlignment.End, gridFontFamily, gridFontSize));
			dataGrid.Columns.Add (CreateColumn ("SL chế biến", "MixQuantityEx", ColumnSizer.Auto, TextAlignment.End, gridFontFamily, gridFontSize));
			grdAll.Children.Add (dataGrid);

			// Order status
			grdAll.Children.Add (CreateSectionLabel ("Trạng thái đơn hàng", new Thickness (3d, 9d, 3d, 0d), 5));

			returnProgressBar = new SfStepProgressBar {
				TitleAlignment = StepTitleAlignment.Start,
				BackgroundColor = Color.Transparent,
				TitleSpace = 10d,
				Orientation = StepOrientation.Vertical
			};
			Grid.SetRow (returnProgressBar, 6);
			returnProgressBar.SetBinding (BindableLayout.ItemsSourceProperty, "ReturnShipmentInfoCollection");

			var statusStepTemplate = new DataTemplate ();
			// The loader receives the template, the step bar, the outer grid and the page, so the
			// code that builds each step can reach them.
			var statusStepLoader = new StatusStepTemplate {
				parentValues = new object[] { statusStepTemplate, returnProgressBar, grdAll, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)statusStepTemplate).LoadTemplate = statusStepLoader.LoadDataTemplate;
			BindableLayout.SetItemTemplate (returnProgressBar, statusStepTemplate);
			// Setting BindingContext directly replaces the context inherited from the page. The
			// ItemsSource binding above therefore reads ReturnShipmentInfoCollection from this new
			// ReturnShipmentViewModel.
			returnProgressBar.BindingContext = new ReturnShipmentViewModel ();
			grdAll.Children.Add (returnProgressBar);

			Content = grdAll;
		}

		/// <summary>
		/// Only assigns the grid row; the caller must still add the label to grdAll.
		/// </summary>
		Label CreateSectionLabel (string text, Thickness margin, int row)
		{
			var label = new Label {
				Margin = margin,
				Text = text,
				Style = GetStaticResource<Style> ("LargeLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow (label, row);
			return label;
		}

		/// <summary>
		/// The caption column is Star and the value column is Auto, so each value is pushed to the
		/// right edge at the width of its text.
		/// </summary>
		Grid CreateInfoRow (string caption, string valuePath)
		{
			var row = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			var captionLabel = new Label {
				Text = caption,
				Style = GetStaticResource<Style> ("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (captionLabel, 0);
			row.Children.Add (captionLabel);

			var valueLabel = new Label {
				Style = GetStaticResource<Style> ("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			};
			// The path is relative to the inherited BindingContext. For example,
			// "SelectedItem.OrderNo" reads OrderNo from the context's SelectedItem.
			valueLabel.SetBinding (Label.TextProperty, valuePath);
			Grid.SetColumn (valueLabel, 1);
			row.Children.Add (valueLabel);

			return row;
		}

		/// <summary>
		/// Uses one font family and size for both header and record cells, so every column in the
		/// grid shares the same text size.
		/// </summary>
		GridTextColumn CreateColumn (string headerText, string mappingName, ColumnSizer sizer, TextAlignment? alignment, string fontFamily, double fontSize)
		{
			var column = new GridTextColumn {
				HeaderText = headerText,
				MappingName = mappingName,
				FontAttribute = FontAttributes.Bold,
				ColumnSizer = sizer,
				LoadUIView = true,
				HeaderFont = fontFamily,
				HeaderCellTextSize = fontSize,
				RecordFont = fontFamily,
				CellTextSize = fontSize
			};
			if (alignment.HasValue)
				column.TextAlignment = alignment.Value;
			return column;
		}

		/// <summary>
		/// Looks in the page's own Resources first, then in the application's, and throws
		/// KeyNotFoundException if neither has the key. A value of another type fails at the cast.
		/// </summary>
		T GetStaticResource<T> (string key)
		{
			object value;
			if (Resources.TryGetValue (key, out value))
				return (T)value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out value))
				return (T)value;
			throw new KeyNotFoundException ("Resource not found: " + key);
		}

		#endregion
	}
}
