/*
 * Builds each product kind card in code: a frame whose background binds to the item's ChosenColor
 * and whose centered label binds to Name. Tapping a card runs ChooseProductKindCommand with that
 * item, and FindStyle supplies the styles.
 */
using Syncfusion.SfDataGrid.XForms;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Models;
using sApp.ViewModels;

namespace sApp.Views
{
	public partial class JalmeBex_ProductMaterialView : ContentPage
    {
		DataTemplate CreateProductKindItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var statusItem = new Frame
				{
					StyleId = "StatusItem",
					Style = FindStyle("FrameCardViewStyle"),
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(9)
				};
				statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

				var tap = new TapGestureRecognizer();
				// The command is read through ProductKindListView's BindingContext, because the
				// frame's own context is the item rather than the page's view model.
				tap.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.ChooseProductKindCommand", source: ProductKindListView));
				// The parameter is the frame's BindingContext, so the tapped item itself reaches
				// the command.
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty,
					new Binding("BindingContext", source: statusItem));
				statusItem.GestureRecognizers.Add(tap);

				var stack = new StackLayout
				{
					Style = FindStyle("CardViewStackLayoutStyle"),
					VerticalOptions = LayoutOptions.Center
				};

				var nameLabel = new Label
				{
					Style = FindStyle("MediumLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center
				};
				nameLabel.SetBinding(Label.TextProperty, "Name");

				stack.Children.Add(nameLabel);
				statusItem.Content = stack;
				return statusItem;
			});
		}

		Style FindStyle(string key)
		{
			object value;
			// A page resource wins over an application resource with the same key. A missing key
			// or a non-Style value returns null, which leaves the default style.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
	}
}
