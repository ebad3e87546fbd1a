/*
 * Builds the visual tree for one product card in code: a Frame holding a two-row Grid, with a
 * cached image above a stack of name and price labels, all bound to the item's properties. Styles
 * are searched for in the parentValues ancestors and then in application resources. The command
 * source is searched for in those ancestors' name scopes only. parentValues must therefore be
 * assigned before LoadDataTemplate runs, or no style is found outside application resources and no
 * command source is found.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace sApp.Views
{
	public partial class JalmeBex_Client_DashboardView : ContentPage
	{
		private sealed partial class OrderItemTemplate
		{
			internal object[] parentValues;
			internal object LoadDataTemplate()
			{
				var nameScope = new NameScope();
				var OrderItem = new Frame();
				var frmItem = new StackLayout();
				// Attaching the scope to the root Frame lets "OrderItem" and "frmItem" resolve by
				// name within this card.
				NameScope.SetNameScope(OrderItem, nameScope);
				((INameScope)nameScope).RegisterName("OrderItem", OrderItem);
				// The registered name becomes the StyleId only when none is already set.
				if (OrderItem.StyleId == null)
					OrderItem.StyleId = "OrderItem";
				((INameScope)nameScope).RegisterName("frmItem", frmItem);
				if (frmItem.StyleId == null)
					frmItem.StyleId = "frmItem";

				// A missing key yields null, so the Frame keeps its default look.
				OrderItem.Style = FindStyle("FrameCardViewStyle");

				OrderItem.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

				var tapGestureRecognizer = new TapGestureRecognizer();
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.AddProduct2CartCommand", source: FindReference("AllProductListView")));
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
					new Binding("BindingContext", source: OrderItem));
				OrderItem.GestureRecognizers.Add(tapGestureRecognizer);

				var Layout = new Grid();
				// The "*" row gives the image the leftover height, and the "Auto" row sizes to the
				// labels below it.
				Layout.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
				Layout.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
				var Image = new FFImageLoading.Forms.CachedImage
				{
					Aspect = Xamarin.Forms.Aspect.AspectFill,
					DownsampleToViewSize = true,
					LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png"),
				};
				Image.SetValue(Grid.RowProperty, 0);
				Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageURI"));
				Layout.Children.Add(Image);

				frmItem.SetValue(Grid.RowProperty, 1);
				frmItem.Style = FindStyle("CardViewStackLayoutStyle");

				var lbName = new Label
				{
					Style = FindStyle("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
					VerticalOptions = LayoutOptions.End,
				};
				lbName.SetBinding(Label.TextProperty, new Binding("Name"));
				frmItem.Children.Add(lbName);

				var lbPriceOutEx = new Label
				{
					Style = FindStyle("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
					VerticalOptions = LayoutOptions.End,
				};
				lbPriceOutEx.SetBinding(Label.TextProperty, new Binding("PriceOutEx"));
				frmItem.Children.Add(lbPriceOutEx);
				Layout.Children.Add(frmItem);
				OrderItem.Content = Layout;
				return OrderItem;
			}

			/// <summary>
			/// The first ancestor whose resources hold the key wins. A resource under that key that
			/// is not a Style makes the cast throw.
			/// </summary>
			private Style FindStyle(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return (Style)value;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return (Style)appValue;
				return null;
			}

			/// <summary>
			/// Ancestors without a name scope are skipped. There is no application-level fallback.
			/// </summary>
			private object FindReference(string name)
			{
				if (parentValues == null)
					return null;
				foreach (var parent in parentValues)
				{
					if (parent is BindableObject bindable)
					{
						var scope = NameScope.GetNameScope(bindable);
						var value = scope?.FindByName(name);
						if (value != null)
							return value;
					}
				}
				return null;
			}
		}
	}
}
