/*
 * Builds the item template for a status list: each item is a card whose background follows the
 * item's ChosenColor and whose centred label shows its Name. Tapping a card runs
 * ChooseStatusCommand, taken from ItemsListView2's binding context, with the tapped item's data as
 * the parameter.
 */
using Xamarin.Forms.Xaml;
using sApp.Models;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace sApp.Views
{
	public partial class sShop_PurchaseOrderListView : ContentPage
	{
		private DataTemplate CreateStatusItemTemplate()
		{
			// The factory runs once per created item, so every card gets its own Frame, label and
			// tap recognizer.
			return new DataTemplate(() =>
			{
				var statusItem = new Frame
				{
					StyleId = "StatusItem",
					Style = FindStyle("FrameCardViewStyle2"),
					VerticalOptions = LayoutOptions.Center
				};
				statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

				var tapGesture = new TapGestureRecognizer();
				// The command is looked up on ItemsListView2's context because the card's own
				// context is the status item.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
				// Passes the card's BindingContext, the tapped data item, so the command knows
				// which status was chosen.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: statusItem));
				statusItem.GestureRecognizers.Add(tapGesture);

				var stackLayout = new StackLayout
				{
					Style = FindStyle("itemsCardViewStackLayoutStyle2"),
					VerticalOptions = LayoutOptions.Center
				};

				var nameLabel = new Label
				{
					Style = FindStyle("SmallLabelStyle"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center
				};
				nameLabel.SetBinding(Label.TextProperty, "Name");

				stackLayout.Children.Add(nameLabel);
				statusItem.Content = stackLayout;
				return statusItem;
			});
		}
	}
}
