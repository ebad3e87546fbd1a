/*
 * A Xamarin.Forms page that shows the parts recorded on a tag, with the list item layout built in
 * code. The constructor loads the XAML, makes a JalmeBex_Client_NetorkOrderDetailViewModel the
 * binding context, gives it the current user and a reference back to the page, and then runs its
 * back command once. Each list item is a card with a square part picture and caption/value rows,
 * plus a strip of update and delete actions below it. The item template reaches the view model's
 * commands through ItemsListView's binding context, and passes the row's own data object as the
 * command parameter. Styles are looked up in the page's resources first and then in the
 * application's.
 */
using System;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using elviZo.ViewModels;
using Syncfusion.XForms.TabView;
using Syncfusion.SfChart.XForms;
using Rg.Plugins.Popup.Pages;
using Corcav.Behaviors;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfListView.XForms;

namespace elviZo.Views
{
    /// <summary>
    /// Xem mã máy/Tìm kiếm theo tag
    /// </summary>
    public partial class JalmeBex_Client_TagCheckView : ContentPage
    {
        #region Fields        
        public double HeightOrder = 155;
        #endregion
        #region Contructors
        /// <summary>
        /// Khởi tạo
        /// </summary>
        public JalmeBex_Client_TagCheckView()
        {
            // Must run first: it creates the XAML-named elements such as ItemsListView, which the
            // item template binds to by reference.
            InitializeComponent();

            var vmODs = new JalmeBex_Client_NetorkOrderDetailViewModel();
            BindingContext = vmODs;
            // Gives the view model a way to reach this page, for example to navigate or show
            // dialogs from its commands.
            vmODs.Page = this;

            var popupLoading = new elviZoPopUp();
            // Platform-specific status bar colouring, resolved through DependencyService.
            DependencyService.Get<StatusBarColorChanger>().SetStatusBarColor();


            {
                vmODs.CurrentUser = _CurrentUser;
                vmODs.Page = this;
            }

            // Invoked with a null parameter, so cmd_Back_Click must not rely on its argument in
            // this call.
            vmODs.cmd_Back_Click(null);
        }
        /// <summary>
        /// Returns true on every path, including when routing throws, so the platform's default
        /// back navigation never runs; leaving the page happens only through PageRouter.NewPage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            try
            {
                var r = Result.txt("", "");
                var req = Request.defaultReq();
                // When _CanGoPrevApp is false, pressing back does nothing apart from the base
                // call.
                if (_CanGoPrevApp)


                    PageRouter.NewPage(Router, r, req, goForwardScreen, goForwardView, goForwardLogin, goForwardSetup);

                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        #endregion
        #region Templates
        /// <summary>
        /// Mẫu hiển thị linh kiện trên tag
        /// </summary>
        private DataTemplate CreateOrderItemTemplate()
        {
            // Xamarin.Forms calls this factory once for each item, so every row gets its own
            // controls, gesture recognizers and bindings.
            return new DataTemplate(() =>
            {
                var orderItem = new StackLayout { StyleId = "OrderItem" };

                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var itemFrame = new Frame();
                Grid.SetRow(itemFrame, 0);
                itemFrame.Style = GetStyle("FrameCardViewStyleNoColor");
                // The card's background follows the item's ChosenColor, so the view model can
                // highlight an item by changing that one value.
                itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var contentGrid = new Grid();
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var frmItem = new StackLayout { StyleId = "frmItem" };

                var partImage = new FFImageLoading.Forms.CachedImage();
                Grid.SetColumn(partImage, 0);
                partImage.LoadingPlaceholder = "nopicture.png";
                partImage.DownsampleToViewSize = true;
                partImage.Aspect = Aspect.AspectFill;
                partImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageURI");
                // Width and height both track the text column's rendered Height, which keeps the
                // picture square and as tall as the caption rows beside it.
                partImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                partImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                var pictureTap = new TapGestureRecognizer();
                // The command comes from ItemsListView's binding context and not from the item.
                // Inside a template, the item itself is the binding context.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadPartPictureCommand", source: ItemsListView));
                // The parameter is the row's data object, so the command knows which part's
                // picture to take and upload.
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                partImage.GestureRecognizers.Add(pictureTap);
                contentGrid.Children.Add(partImage);

                var gestureView = new XLabs.Forms.Controls.GesturesContentView();
                Grid.SetColumn(gestureView, 1);
                // With ExcludeChildren false, gestures over the child labels are still reported to
                // this view.
                gestureView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
                var interests = new XLabs.Forms.Behaviors.GestureCollection();
                var longPress = new XLabs.Forms.Behaviors.GestureInterest();
                longPress.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
                interests.Add(longPress);
                var doubleTap = new XLabs.Forms.Behaviors.GestureInterest();
                doubleTap.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);
                interests.Add(doubleTap);
                var singleTap = new XLabs.Forms.Behaviors.GestureInterest();
                singleTap.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
                interests.Add(singleTap);
                // The view registers interest in long press, double tap and single tap on the
                // caption/value column; nothing in this file handles them.
                gestureView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

                frmItem.Style = GetStyle("CardViewStackLayoutStyle");
                frmItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.Style = GetStyle("MediumLabelStyle");
                // The Id is bound but hidden; it stays in the visual tree without being shown.
                idLabel.IsVisible = false;
                frmItem.Children.Add(idLabel);

                frmItem.Children.Add(CreateInfoRow("Linh kiện", "ProductPartName"));
                frmItem.Children.Add(CreateInfoRow("Số series", "SerialNumber"));
                frmItem.Children.Add(CreateInfoRow("Hạn bảo hành", "WarrantyEndDateEx"));

                gestureView.Content = frmItem;
                contentGrid.Children.Add(gestureView);
                itemFrame.Content = contentGrid;
                itemGrid.Children.Add(itemFrame);

                var extraGrid = new Grid();
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.BackgroundColor = Color.Transparent;
                // The update/delete strip appears only while the item's IsDisplayExtra is true.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                extraGrid.Children.Add(CreateActionFrame(0, "BindingContext.EditProductPartOnTagCommand", sApp.Favorite.IconFont.Pen, null, "Cập nhật", orderItem));
                // Only delete passes a colour, so its icon is red; update passes null and keeps
                // the colour from the IconLabel14 style.
                extraGrid.Children.Add(CreateActionFrame(1, "BindingContext.DeleteProductPartOnTagCommand", sApp.Favorite.IconFont.Delete, Color.Red, "Xóa", orderItem));

                itemGrid.Children.Add(extraGrid);
                orderItem.Children.Add(itemGrid);
                return orderItem;
            });
        }

        /// <summary>
        /// Dòng thông tin: tiêu đề bên trái, giá trị bên phải
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath)
        {
            // The Auto caption column takes the caption's width and the Star value column takes
            // the rest. The value is pushed to the right edge by EndAndExpand and End alignment.
            var row = new Grid { Margin = new Thickness(3) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var captionLabel = new Label();
            Grid.SetColumn(captionLabel, 0);
            captionLabel.Text = caption;
            captionLabel.Style = GetStyle("MediumGrayLabelStyle");
            captionLabel.HorizontalOptions = LayoutOptions.Start;
            captionLabel.HorizontalTextAlignment = TextAlignment.Start;
            // Caption and value both sit at the bottom of the row, so the texts line up when one
            // of them wraps or is taller.
            captionLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(captionLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueLabel.Style = GetStyle("MediumBlackLabelStyle");
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(valueLabel);

            return row;
        }

        /// <summary>
        /// Nút thao tác trên linh kiện (cập nhật/xóa)
        /// </summary>
        private Frame CreateActionFrame(int row, string commandPath, string icon, Color? iconColor, string caption, StackLayout orderItem)
        {
            var actionFrame = new Frame();
            Grid.SetRow(actionFrame, row);
            actionFrame.Style = GetStyle("FrameCardViewStyleNoColor");
            actionFrame.Margin = new Thickness(3);

            var tap = new TapGestureRecognizer();
            // commandPath is a path such as "BindingContext.EditProductPartOnTagCommand" resolved
            // against ItemsListView, as with the picture tap.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            actionFrame.GestureRecognizers.Add(tap);

            var outerStack = new StackLayout();
            var innerStack = new StackLayout();
            innerStack.Style = GetStyle("CardViewStackLayoutStyle");
            innerStack.Orientation = StackOrientation.Horizontal;

            var iconLabel = new Label();
            // A binding with path "." and the icon string as its source yields the string itself,
            // so the label shows the icon-font glyph.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            iconLabel.Style = GetStyle("IconLabel14");
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            iconLabel.VerticalOptions = LayoutOptions.Center;
            innerStack.Children.Add(iconLabel);

            var captionLabel = new Label();
            captionLabel.Text = caption;
            captionLabel.Style = GetStyle("MediumGrayLabelStyle");
            captionLabel.HorizontalOptions = LayoutOptions.Start;
            captionLabel.HorizontalTextAlignment = TextAlignment.Start;
            captionLabel.VerticalOptions = LayoutOptions.Center;
            innerStack.Children.Add(captionLabel);

            outerStack.Children.Add(innerStack);
            actionFrame.Content = outerStack;
            return actionFrame;
        }

        private Style GetStyle(string key)
        {
            object value;
            // A key found in the page's own resources takes priority over one of the same name in
            // the application.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (Style)value;
            // Falls back to the application-wide dictionary. The cast expects a Style, so a
            // resource of another type under this key throws.
            return (Style)Application.Current.Resources[key];
        }
        #endregion
    }
}
