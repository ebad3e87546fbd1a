/*
 * Builds the card view for this Xamarin.Forms page: a styled frame holding an image above a
 * centred name label, each bound by property name. The constructor loads the page's XAML first,
 * and LoadDataTemplate depends on the styles that XAML puts into the page's resource dictionary.
 */
using sApp.Models;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sShop_Client_DashboardView : ContentPage
	{
		// this is the View Constructor method
		public sShop_Client_DashboardView()
		{
			// This must run before LoadDataTemplate, because that method reads styles by key from
			// this page's Resources.
			InitializeComponent();
		}


        object LoadDataTemplate()
        {
            Grid gridItem = new Grid();
            Frame frmItem = new Frame();
            // Each binding resolves against the binding context of the created frame, so
            // ChosenColor, ImageURI and Name come from that item.
            frmItem.SetBinding(BackgroundColorProperty, new Binding("ChosenColor"));
            // The resource indexer throws if the key is missing, so each style name must exist in
            // the page's resources.
            frmItem.Style = (Style)this.Resources["FrameCardViewStyle"];
            {
                StackLayout stackLayoutItem = new StackLayout();
                Label lbl = new Label();
                // Row 0 takes the height left over for the image, and row 1 sizes to the label, so
                // the name keeps its space while the image shrinks.
                gridItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                gridItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Image img = new Image();
                img.SetValue(Grid.RowProperty, 0);
                img.SetBinding(Image.SourceProperty, "ImageURI");
                gridItem.Children.Add(img);

                stackLayoutItem.SetValue(Grid.RowProperty, 1);
                stackLayoutItem.Style = (Style)this.Resources["itemsCardViewStackLayoutStyle"];
                lbl.SetBinding(Label.TextProperty, "Name");
                lbl.Style = (Style)this.Resources["SmallLabelStyle"];
                lbl.HorizontalTextAlignment = TextAlignment.Center;
                lbl.VerticalOptions = LayoutOptions.End;
                lbl.HorizontalOptions = LayoutOptions.CenterAndExpand;
                stackLayoutItem.Children.Add(lbl);
                gridItem.Children.Add(stackLayoutItem);
            }
            frmItem.Content = gridItem;
            return frmItem;
        }
    }
}
