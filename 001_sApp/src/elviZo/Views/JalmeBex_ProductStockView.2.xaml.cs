using System;
using Corcav.Behaviors;
using FFImageLoading.Forms;
using elviZo.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;

namespace elviZo.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductStockView : ContentPage
	{
	
		public JalmeBex_ProductStockView(int pOrgID, string pLocCode, int pFunc1)
		{			
			this.Title = "Kho";
			// The page's own Resources are replaced before InitializeComponent so the XAML and
			// GetStyle can resolve the style keys it looks up; assigning them afterwards would
			// leave XAML-time lookups without these entries.
			elviZo.Resource.ResourceDictionary tkhRep = new elviZo.Resource.ResourceDictionary();
			this.Resources = tkhRep;
			InitializeComponent ();		
			SimpleToolbarItem bt = new SimpleToolbarItem
			{
				Text = Strings.Header_Add,
				CommandParameter = "Add",
				Order = ToolbarItemOrder.Secondary
			};
			// The Add item is still added but disabled when the page shows a location other than
			// the current one, or when FuncStatus returns -1 for this account, organisation,
			// location and function.
			if(pLocCode != elviZo.AppConfig.CurrLocCode || elviZo.Utility.FuncStatus(elviZo.AppConfig.Account, pOrgID, pLocCode, pFunc1) == -1)
            {
				bt.IsEnabled = false;
            }
			ToolbarItems.Add(bt);
			TkhReport vm = new TkhReport(pOrgID,pLocCode, pFunc1, Navigation);
			BindingContext = vm;
			// The view model raises FormsAction to ask the page to open the organisation picker;
			// the popup gets the same view model so the choice is written back to it.
			vm.FormsAction = async act => { await Navigation.PushPopupAsync(new OrgChoicePopup(vm)); };
			// With AssetGroup equal to 512 the top carousel is hidden.
			if(elviZo.AppConfig.AssetGroup == 512)
            {
				TopCarousel.IsVisible = false;
            }
		}
		async protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// When the page disappears with both the modal and navigation stacks reported by
			// IsAndValue as not holding a value, a modal pop is issued; the await runs after
			// base.OnDisappearing, so any exception surfaces on the UI context of this async void
			// override.
			if (!Navigation.ModalStack.IsAndValue() && !Navigation.NavigationStack.IsAndValue())
			{
				await Navigation.PopModalAsync();
			}
		}

		private void close_filter(object sender, EventArgs e)
		{          
			flitem.IsVisible = false;
		}

		/// <summary>
		/// Builds the template for one list row: a gesture-aware container holding the info card, a
		/// hidden edit/delete panel and a divider line.
		/// </summary>
		private View CreateStockItemView()
		{
			GesturesContentView itemView = new GesturesContentView
			{
				ExcludeChildren = false
			};
			// Long press, double tap and single tap are registered so
			// InStockListView_GestureRecognized receives each of them.
			itemView.GestureRecognized += InStockListView_GestureRecognized;
			GestureCollection interests = new GestureCollection();
			interests.Add(new GestureInterest { GestureType = GestureType.LongPress });
			interests.Add(new GestureInterest { GestureType = GestureType.DoubleTap });
			interests.Add(new GestureInterest { GestureType = GestureType.SingleTap });
			itemView.SetValue(Gestures.InterestsProperty, interests);

			StackLayout orderItem = new StackLayout();

			Grid itemGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			Frame cardFrame = new Frame
			{
				Style = GetStyle("FrameCardViewStyleNoColor")
			};
			// The card colour follows the item's ChosenColor, so selection state is shown by the
			// bound item rather than by the list.
			cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			StackLayout cardHolder = new StackLayout();
			StackLayout cardContent = new StackLayout
			{
				Style = GetStyle("CardViewStackLayoutStyle")
			};
			Label idLabel = new Label
			{
				Style = GetStyle("MediumLabelStyle"),
				IsVisible = false
			};
			idLabel.SetBinding(Label.TextProperty, "Id");
			cardContent.Children.Add(idLabel);
			cardContent.Children.Add(CreateStockInfoRow("Mã thẻ / QR", "Tag"));
			cardContent.Children.Add(CreateStockInfoRow("Nhóm sản phẩm", "ProductKindName"));
			cardContent.Children.Add(CreateStockInfoRow("Sản phẩm", "ProductName"));
			cardContent.Children.Add(CreateStockInfoRow("Ngày gán nhãn", "TagAsignDateEx"));
			cardContent.Children.Add(CreateStockInfoRow("Người gán nhãn", "TagAsignPersonName"));
			cardContent.Children.Add(CreateStockInfoRow("Nhà sản xuất", "ManufactureName"));
			cardContent.Children.Add(CreateStockInfoRow("Ngày kích hoạt bảo hành (NSX)", "OrgWarrantyStartDateEx"));
			cardContent.Children.Add(CreateStockInfoRow("Ngày kết thúc bảo hành(NSX)", "OrgWarrantyEndDateEx"));
			cardHolder.Children.Add(cardContent);
			cardFrame.Content = cardHolder;
			itemGrid.Children.Add(cardFrame, 0, 0);

			Grid extraGrid = new Grid
			{
				BackgroundColor = Color.Transparent
			};
			extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// The edit and delete frames appear only while the item's IsDisplayExtra is true.
			extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

			Frame editFrame = CreateStockActionFrame(IconFont.Pen, "Chỉnh sửa", null);
			TapGestureRecognizer editTap = new TapGestureRecognizer();
			// Commands bind through the list's BindingContext because each row's BindingContext is
			// the item, not the page view model.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditCommand", source: InputListView));
			// The row item itself, taken from orderItem's BindingContext, is passed to
			// EditCommand.
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			editFrame.GestureRecognizers.Add(editTap);
			extraGrid.Children.Add(editFrame, 0, 1);

			Frame deleteFrame = CreateStockActionFrame(IconFont.Delete, "Xóa", Color.Red);
			TapGestureRecognizer deleteTap = new TapGestureRecognizer();
			// DeleteCommand is bound without a CommandParameter, so it is invoked with null.
			deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: InputListView));
			deleteFrame.GestureRecognizers.Add(deleteTap);
			extraGrid.Children.Add(deleteFrame, 0, 2);

			itemGrid.Children.Add(extraGrid, 0, 1);
			orderItem.Children.Add(itemGrid);

			orderItem.Children.Add(new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = Color.LightGray
			});

			itemView.Content = orderItem;
			return itemView;
		}

		/// <summary>
		/// Produces a two-column row: a fixed caption on the left and the value bound to path
		/// right-aligned in the remaining width.
		/// </summary>
		private Grid CreateStockInfoRow(string caption, string path)
		{
			Grid row = new Grid
			{
				Margin = new Thickness(3)
			};
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			Label captionLabel = new Label
			{
				Text = caption,
				Style = GetStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};
			row.Children.Add(captionLabel, 0, 0);

			Label valueLabel = new Label
			{
				Style = GetStyle("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			valueLabel.SetBinding(Label.TextProperty, path);
			row.Children.Add(valueLabel, 1, 0);

			return row;
		}

		/// <summary>
		/// A null iconColor keeps whatever colour the IconLabel14 style gives.
		/// </summary>
		private Frame CreateStockActionFrame(string icon, string caption, Color? iconColor)
		{
			Frame frame = new Frame
			{
				Style = GetStyle("FrameCardViewStyleNoColor"),
				Margin = new Thickness(3)
			};

			StackLayout holder = new StackLayout();
			StackLayout content = new StackLayout
			{
				Style = GetStyle("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal
			};

			Label iconLabel = new Label
			{
				Text = icon,
				Style = GetStyle("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			if (iconColor.HasValue)
			{
				iconLabel.TextColor = iconColor.Value;
			}
			content.Children.Add(iconLabel);

			content.Children.Add(new Label
			{
				Text = caption,
				Style = GetStyle("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			});

			holder.Children.Add(content);
			frame.Content = holder;
			return frame;
		}

		/// <summary>
		/// Looks in the page resources first, then the application resources; returns null when the
		/// key is missing or the entry is not a Style, which leaves the element with its default
		/// look.
		/// </summary>
		private Style GetStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value as Style;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value as Style;
			}
			return null;
		}
	}
}
