/*
 * A Xamarin.Forms dashboard page that gets the signed-in account's summary from a shared service
 * each time it appears and shows it in labels and two lists. The constructor builds the XAML, then
 * installs a code-built card template on TopSaleListView. OnAppearing replaces the cached
 * dashboard message and rebinds every label and list from it.
 */
using Plugin.Media;
using sApp.Models;
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;
using Syncfusion.Data;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_DashboardView : ContentPage
    {
        /// <summary>
        /// Starts as an empty message so the field is not null before the first OnAppearing fetch
        /// finishes.
        /// </summary>
        bcw___M.NS_Msg.MsgDashboardAcc msgd1 = new bcw___M.NS_Msg.MsgDashboardAcc();


        public JalmeBex_Client_DashboardView()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because TopSaleListView is created by the XAML.
            LoadDataTemplate();
            Title = "BẢNG ĐIỀU KHIỂN";
          
        }
        protected override async void OnAppearing()
        {
            // The awaited result replaces the field on every appearance, so the labels below
            // always show the latest fetch.
            msgd1 = await bcw___M.xAccess.NS_ServicesClient_SyncDorneRix.ServicesClientManagement.Instance.GetDashboardAccount();

            // Shows the device's current clock time, not a value from the service.
            LastDayActive_Label.Text = "Truy Cập Lần Cuối: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

            // The "C0" format uses the current culture's currency with no decimals; under en-US,
            // 1234.4 shows as "$1,234".
            AccountBalance_Label.Text = msgd1.AccountBalance.ToString("C0");
            TotalBuy_Label.Text = msgd1.BuyTotal.ToString("C0");
            // The refund label shows SellTotal.
            TotalRefund_Label.Text = msgd1.SellTotal.ToString("C0");

            // Load Top Sale Items
            listViewItems.ItemsSource = msgd1.DashboardItems;

            // Load Most Favorite Items
            listViewFavorites.ItemsSource = msgd1.FavoriteItems;
        }

        void LoadDataTemplate()
        {
            TopSaleListView.ItemTemplate = new DataTemplate(() =>
            {

                var OrderItem = new Frame { Style = (Style)Application.Current.Resources["FrameCardViewStyle"] };
                // Each card's background follows the item's ChosenColor property.
                OrderItem.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The path starts at the list view's BindingContext, so the command comes from the
                // page-level view model and not from the row item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddProduct2CartCommand", source: TopSaleListView));
                // The parameter is the card's own BindingContext, which is the row item that was
                // tapped.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: OrderItem));
                OrderItem.GestureRecognizers.Add(tapGestureRecognizer);
                var frmItem = new StackLayout { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"] };


                // BIG IMAGE
                var iconImage2 = new FFImageLoading.Forms.CachedImage();
                iconImage2.SetValue(Grid.RowProperty, 0);
                // Shows "nopicture.png" while the remote image is loading.
                iconImage2.LoadingPlaceholder = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png") as ImageSource;
                iconImage2.DownsampleToViewSize = true;
                iconImage2.Aspect = Aspect.AspectFill;
                iconImage2.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageURI"));
                Grid grid = new Grid();
                grid.Children.Add(iconImage2);
                // The star row lets the image take the leftover height. The Auto row sizes to the
                // name and price stack. The ?? default fallback applies only if the conversion
                // gives no GridLength.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLengthTypeConverter().ConvertFromInvariantString("*") as GridLength? ?? default(GridLength) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLengthTypeConverter().ConvertFromInvariantString("Auto") as GridLength? ?? default(GridLength) });
                grid.Children.Add(frmItem);
                // Puts the text stack in the row below the image.
                frmItem.SetValue(Grid.RowProperty, 1);

                var lblName = new Label { Style = (Style)Application.Current.Resources["MediumLabelStyle"], };
                lblName.SetBinding(Label.TextProperty, new Binding("Name"));
                lblName.HorizontalOptions = LayoutOptions.CenterAndExpand;
                lblName.HorizontalTextAlignment = new TextAlignmentConverter().ConvertFromInvariantString("Center") as TextAlignment? ?? default(TextAlignment);
                lblName.VerticalOptions = LayoutOptions.End;
                frmItem.Children.Add(lblName);
                // Format Price
               
                var lblPrice = new Label { Style = (Style)Application.Current.Resources["MediumLabelStyle"], };
                // The price is bound as-is, with no string format.
                lblPrice.SetBinding(Label.TextProperty, new Binding("PriceOutEx"));
                lblPrice.HorizontalOptions = LayoutOptions.CenterAndExpand;
                lblPrice.HorizontalTextAlignment = new TextAlignmentConverter().ConvertFromInvariantString("Center") as TextAlignment? ?? default(TextAlignment);
                lblPrice.VerticalOptions = LayoutOptions.End;
                frmItem.Children.Add(lblPrice);

                OrderItem.Content = grid;
                // The template calls this lambda once for each card, so every row gets its own
                // frame and tap recognizer.
                return OrderItem;
            });

        }
    }
}
