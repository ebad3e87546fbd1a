/*
 * Builds a page that shows a list of order rows, each row drawn by a view tree built in code
 * rather than in XAML. The constructor creates the view model, makes it the page's binding context
 * and hands its SaleOrders collection to the list together with the row template. Each row binds
 * its texts, image and colours to the row's item, and its buttons to commands on the page's view
 * model. Styles and colours are looked up by key, first on the page and then on the application.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using sApp.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SaleOrderView : ContentPage
    {
        /// <summary>
        /// Builds the page with a fresh view model, so each new page starts with its own order
        /// list.
        /// </summary>
        public JalmeBex_SaleOrderView()
        {
            // This must run first, since ProductCartListView is created by the XAML and is null
            // until then.
            InitializeComponent();

            JalmeBex_SaleOrderViewModel X_ViewModel = new JalmeBex_SaleOrderViewModel();
            BindingContext = X_ViewModel;
            // The template is set before the items, so rows are built with it from the first fill.
            ProductCartListView.ItemTemplate = LoadDataTemplate();
            ProductCartListView.ItemsSource = X_ViewModel.SaleOrders;
        }
        /// <summary>
        /// This method should return the new data template which should be used.
        /// </summary>
        /// <returns>DataTemplate object to use.</returns>
        private DataTemplate LoadDataTemplate()
        {
            // The lambda runs each time the list needs a new row, so every row gets its own
            // gesture set, views and bindings. Bindings without a source resolve against the row's
            // item, which the row inherits as its binding context.
            return 
            new DataTemplate(() =>
            {
                // The row reacts to single tap, long press and double tap; other gesture types are
                // not requested.
                var gestureInterest = new GestureCollection
                {
                    new GestureInterest
                    {
                        GestureType = GestureType.SingleTap
                    },
                     new GestureInterest
                    {
                        GestureType = GestureType.LongPress
                    },
                      new GestureInterest
                    {
                        GestureType = GestureType.DoubleTap
                    }
                };

            // Create overall layout
            var LayoutGestureContent = new GesturesContentView()
            {
                ExcludeChildren = false
            };
            LayoutGestureContent.SetValue(Gestures.InterestsProperty, gestureInterest);

            var OrderItem = new StackLayout() { Margin = new Thickness(3), StyleId = "OrderItem" };
            // Every row forwards its gestures to the same page handler.
            LayoutGestureContent.GestureRecognized += ProductCartListView_GestureRecognized ;


            // Row 0 (star) holds the card and row 1 (auto) holds the quantity controls. Row 1
            // takes no height while those controls are hidden.
            var gri = new Grid() { HorizontalOptions = LayoutOptions.EndAndExpand };
            gri.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                                                          , new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) } };

            var frm = new Frame() { Style = (Style)GetResource("FrameCardViewStyleNoColorNoMargin") };
            Grid.SetRow(frm, 0);
            // The card colour follows the item's ChosenColor, so changing it on the item recolours
            // that row.
            frm.SetBinding(Frame.BackgroundColorProperty, new Binding("ChosenColor"));

            // Column 0 sizes to the image and column 1 takes the rest for the text stack. The
            // image is added without a column, so it lands in column 0.
            var Image1_grid = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection {  new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }
                                                                  , new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } }
            };

            var frmItem = new StackLayout { Style = (Style)GetResource("CardViewStackLayoutStyle"), StyleId = "frmItem" };
            Grid.SetColumn(frmItem, 1);

            var Image2_grid = new CachedImage
            {
                LoadingPlaceholder = ImageSource.FromFile("nopicture.png"),
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            Image2_grid.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
            // Height and width are both bound to the text stack's height, so the image is square
            // and as tall as the text. For example, a stack 90 high gives a 90 by 90 image.
            Image2_grid.SetBinding(CachedImage.HeightRequestProperty, new Binding("Height", source: frmItem));
            Image2_grid.SetBinding(CachedImage.WidthRequestProperty, new Binding("Height", source: frmItem));
            Image1_grid.Children.Add(Image2_grid);

            /// label01 section
            var label01 = new Label
            {
                Style = (Style)GetResource("MediumLabelStyle")
                ,
                IsVisible = false
            };

            // The Id is bound to a hidden label, so it is in the row's tree but takes no space and
            // is not shown.
            label01.SetBinding(Label.TextProperty, new Binding("Id"));
            frmItem.Children.Add(label01);

            /// Label02 Section
            var lbl02_grid = new Grid
            {
                ColumnDefinitions = {  new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }
                                     , new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } }
            };
            var lbl02 = new Label
            {
                Style = (Style)GetResource("MediumBlackLabelStyle")
            };
            // Each text label goes in column 1 of its own grid. Column 0 holds nothing, so its
            // auto width is zero and the label gets the full width.
            Grid.SetColumn(lbl02, 1);

            lbl02.SetBinding(Label.TextProperty, new Binding("Name"));
            lbl02_grid.Children.Add(lbl02);
            frmItem.Children.Add(lbl02_grid);


            /// Label03 Section
            var lbl03_grid = new Grid
            {
                ColumnDefinitions = {  new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }
                                     , new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } }
            };
            var lbl03 = new Label
            {
                Style = (Style)GetResource("MediumGrayLabelStyle")
            };
            Grid.SetColumn(lbl03, 1);
            lbl03.SetBinding(Label.TextProperty, new Binding("PriceOutEx"));
            lbl03_grid.Children.Add(lbl03);
            frmItem.Children.Add(lbl03_grid);

            /// Label04 Section
            var lbl04_grid = new Grid
            {
                ColumnDefinitions = {  new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }
                                     , new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } }
            };
            var lbl04 = new Label
            {
                Style = (Style)GetResource("MediumGrayLabelStyle")
            };
            Grid.SetColumn(lbl04, 1);

            lbl04.SetBinding(Label.TextProperty, new Binding("QuantityEx"));
            lbl04_grid.Children.Add(lbl04);
            frmItem.Children.Add(lbl04_grid);

            var Label00 = new Label
            {
                Style = (Style)GetResource("MediumLabelStyle"),
                Margin = new Thickness(3, 0, 0, 0)
            };

            FormattedString formattedString = new FormattedString();

            // The line reads ChosenCaption in the icon style, then a space, then Note, all in
            // gray.
            var runItemId = new Span { Style = (Style)GetResource("IconLabel14"), TextColor = (Color)GetResource("GrayColor") };
            runItemId.SetBinding(Span.TextProperty, new Binding("ChosenCaption"));
            formattedString.Spans.Add(runItemId);
            var runItemId2 = new Span { Text = " " };
            formattedString.Spans.Add(runItemId2);
            var runItemId3 = new Span { TextColor = (Color)GetResource("GrayColor") };
            runItemId3.SetBinding(Span.TextProperty, new Binding("Note"));
            formattedString.Spans.Add(runItemId3);
            Label00.FormattedText = formattedString;

            frmItem.Children.Add(Label00);
            Image1_grid.Children.Add(frmItem);
            frm.Content = Image1_grid;
            gri.Children.Add(frm);

            var Label2_grid = new Grid();
            Grid.SetRow(Label2_grid, 1);
            // The quantity controls show only while the item's IsDisplayExtra is true.
            Label2_grid.SetBinding(Grid.IsVisibleProperty, new Binding("IsDisplayExtra"));

            // Create grid to put buttons
            var Label_grid = new Grid
            {
                ColumnDefinitions = {                          new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }
                                                            ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                                            ,new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }
                                                            ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                                            ,new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) }  }
            };

            /// Buttons Section

            var button1 = new Button { Style = (Style)GetResource("IconButtonPrimary19")
                , Text = IconFont.Delete
                , TextColor = Color.Red
            };
            Grid.SetColumn(button1, 0);
            // The command is taken from the list's binding context, which is the page's view
            // model, because the row's own context is the item.
            button1.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: ProductCartListView));
            // The parameter is the row's item, so the view model's command learns which order row
            // was pressed. The same pair of bindings is used on the minus and plus buttons.
            button1.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: OrderItem));

            var Button2 = new Button {Style = (Style)GetResource("IconButtonPrimary19")
                , Text = IconFont.MinusBox
            };
            Grid.SetColumn(Button2, 2);
            Button2.SetBinding(Button.CommandProperty, new Binding("BindingContext.DecreaseCommand", source: ProductCartListView));
            Button2.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: OrderItem));


            var txtQty = new Entry {Style = (Style)GetResource("MediumEntryStyle")
                , VerticalOptions = LayoutOptions.FillAndExpand
                , VerticalTextAlignment=TextAlignment.Center
                , HorizontalOptions = LayoutOptions.FillAndExpand
                , HorizontalTextAlignment = TextAlignment.Center
                ,Keyboard=Keyboard.Telephone
            };
            Grid.SetColumn(txtQty, 3);
            // Entry text binds two-way by default, so typing here writes back to QuantityEx. The
            // label above shows the same value.
            txtQty.SetBinding(Entry.TextProperty, new Binding("QuantityEx"));

            var Button3 = new Button {Style = (Style)GetResource("IconButtonPrimary19")
                , Text = IconFont.PlusBox
            };
            Grid.SetColumn(Button3, 4);
            Button3.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncreaseCommand", source: ProductCartListView));
            Button3.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: OrderItem));

            // add buttons to Grid
            Label_grid.Children.Add(button1);
            Label_grid.Children.Add(Button2);
            Label_grid.Children.Add(txtQty);
            Label_grid.Children.Add(Button3);


            // add Label_grid to Layout
            Label2_grid.Children.Add(Label_grid);
            gri.Children.Add(Label2_grid);
            OrderItem.Children.Add(gri);

            // A one-unit-high gray line under each row separates it from the next.
            var BoxView1 = new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray ,Margin = new Thickness(3,3, 0, 0) };

            OrderItem.Children.Add(BoxView1);


            // The gesture view wraps the whole row, so gestures anywhere on the row reach the
            // handler.
            LayoutGestureContent.Content = OrderItem;
            return LayoutGestureContent;
            });
        }

        /// <summary>
        /// Resolves a style or colour by key for the code-built views, which are not in the XAML
        /// tree. The caller casts the result, so a value of another type throws at that cast.
        /// </summary>
        private object GetResource(string key)
        {
            // A key on the page wins over the same key in the application resources.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // The application dictionary's indexer throws if the key is missing there too, so
            // every key used above must exist in one of the two dictionaries.
            return Application.Current.Resources[key];
        }
    }
}
