using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
	public partial class JalmeBex_ErrorFixHistoryView : ContentPage
	{
		void __InitComponentRuntime ()
		{
                  // Loads the page's XAML first; the FindByName lookups below return null for any
                  // name the loaded XAML does not define.
                  Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_ErrorFixHistoryView));
                  errorFixVM = this.FindByName<elviZo.ViewModels.JalmeBex_ErrorFixViewModel> ("errorFixVM");
                  stkGroupHeight = this.FindByName<Xamarin.Forms.Grid> ("stkGroupHeight");
                  ErrorHistoryListView = this.FindByName<Syncfusion.ListView.XForms.SfListView> ("ErrorHistoryListView");
        }

		DataTemplate CreateGroupHeaderTemplate ()
		{
			return new DataTemplate (() => {
				var headerGrid = new Grid ();
				headerGrid.SetDynamicResource (VisualElement.BackgroundColorProperty, "LightGrayColor");
				// Binds to the reference row's Height rather than HeightRequest, so headers follow
				// its laid-out size and stay unsized until it is measured.
				headerGrid.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: stkGroupHeight));
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				var keyStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				var keyLabel = new Label ();
				// Binds to the group's Key and Count, so the list must group its items.
				keyLabel.SetBinding (Label.TextProperty, "Key");
				keyLabel.SetDynamicResource (VisualElement.StyleProperty, "MediumLabelStyle");
				keyLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				keyStack.Children.Add (keyLabel);
				headerGrid.Children.Add (keyStack);

				var countStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				// Without this the count block would share column 0 with the key and overlap it.
				Grid.SetColumn (countStack, 1);
				var countLabel = new Label ();
				countLabel.SetBinding (Label.TextProperty, "Count");
				countLabel.SetDynamicResource (VisualElement.StyleProperty, "MediumIGrayLabelStyle");
				countStack.Children.Add (countLabel);
				// Fixed unit text shown after the count, styled like the count.
				var unitLabel = new Label { Text = "lỗi" };
				unitLabel.SetDynamicResource (VisualElement.StyleProperty, "MediumIGrayLabelStyle");
				countStack.Children.Add (unitLabel);
				headerGrid.Children.Add (countStack);

				return headerGrid;
			});
		}
	}
}
