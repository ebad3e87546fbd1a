/*
 * Builds the order-edit page in code: a header with a back button and cart badge, collapsible
 * customer and product sections, and a bottom action icon, all bound by name to the page's binding
 * context.
 */
using Corcav.Behaviors;
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.ViewModels;
using Syncfusion.XForms.BadgeView;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SaleOrderEditView : ContentPage
    {
        private JalmeBex_ReturnOrderViewModel returnOrderVM;
        private StackLayout stkStandardWidth;
        /// <summary>
        /// Phone entry whose rendered Height sets the customer name label's HeightRequest, so both
        /// rows match.
        /// </summary>
        private SEntry stkStandardHeight;
        private CollectionView ProductCartListView;

        /// <summary>
        /// Builds the whole layout in code and binds it to a new JalmeBex_ReturnOrderViewModel, which the
        /// constructors then replace with the shared one from DependencyService.
        /// </summary>
        private void InitializeComponent()
        {
            this.returnOrderVM = new JalmeBex_ReturnOrderViewModel();
            this.stkStandardWidth = new StackLayout();
            this.stkStandardHeight = new SEntry();
            this.ProductCartListView = new CollectionView();

            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            this.Title = "Đặt hàng";

            this.Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            this.Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            this.Resources.Add("TabSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            this.Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            this.Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            this.Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            this.Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            var converters = new ResourceDictionary();
            converters.Add("BoolInverse", new BoolToInverseConverter());
            this.Resources.Add(converters);

            this.BindingContext = this.returnOrderVM;

            var appearingCommand = new EventToCommand();
            appearingCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadEditDataCommand"));
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingCommand);
            this.SetValue(Interaction.BehaviorsProperty, behaviors);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                BackgroundColor = Color.FromHex("#E5E5E5")
            };

            // Header
            var headerStack = new StackLayout
            {
                BackgroundColor = (Color)this.GetStaticResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerStack, 0);

            var headerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)this.GetStaticResource("IconButtonPrimary24"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeButton, 0);
            closeButton.SetBinding(Button.CommandProperty, new Binding("CloseCommand"));
            headerGrid.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Đặt món",
                Style = (Style)this.GetStaticResource("LargeLabelStyle2"),
                TextColor = (Color)this.GetStaticResource("SecondaryTextColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            var cartBadge = new SfBadgeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cartBadge, 2);
            cartBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding("EditCartQuantity"));

            var cartLabel = new Label();
            cartLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Cart));
            cartLabel.TextColor = (Color)this.GetStaticResource("SecondaryTextColor");
            cartLabel.Style = (Style)this.GetStaticResource("IconLabel24");
            cartLabel.HorizontalOptions = LayoutOptions.Start;
            cartLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            var cartTap = new TapGestureRecognizer();
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Navigate2NotificationCommand"));
            cartLabel.GestureRecognizers.Add(cartTap);
            cartBadge.Content = cartLabel;
            headerGrid.Children.Add(cartBadge);

            headerStack.Children.Add(headerGrid);
            rootGrid.Children.Add(headerStack);

            // Order information
            var infoGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(infoGrid, 1);

            var infoHeaderGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(3d, 4d, 0d, 0d)
            };
            Grid.SetRow(infoHeaderGrid, 0);
            var infoExpandTap = new TapGestureRecognizer();
            infoExpandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AExpandCommand"));
            infoHeaderGrid.GestureRecognizers.Add(infoExpandTap);

            var tableNameLabel = new Label();
            Grid.SetColumn(tableNameLabel, 0);
            tableNameLabel.SetBinding(Label.TextProperty, new Binding("SelectedItem.TableName"));
            tableNameLabel.Style = (Style)this.GetStaticResource("LargeLabelStyle");
            tableNameLabel.VerticalTextAlignment = TextAlignment.Center;
            tableNameLabel.VerticalOptions = LayoutOptions.Center;
            tableNameLabel.HorizontalOptions = LayoutOptions.Start;
            tableNameLabel.HorizontalTextAlignment = TextAlignment.Center;
            infoHeaderGrid.Children.Add(tableNameLabel);

            var serviceTableLabel = new Label();
            Grid.SetColumn(serviceTableLabel, 1);
            serviceTableLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            serviceTableLabel.Style = (Style)this.GetStaticResource("IconLabel28");
            serviceTableLabel.HorizontalOptions = LayoutOptions.Start;
            serviceTableLabel.VerticalOptions = LayoutOptions.Center;
            serviceTableLabel.Margin = new Thickness(9d, 0d, 0d, 0d);
            var serviceTableTap = new TapGestureRecognizer();
            serviceTableTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Navigate2ServiceTableCommand"));
            serviceTableLabel.GestureRecognizers.Add(serviceTableTap);
            infoHeaderGrid.Children.Add(serviceTableLabel);

            var infoExpandIcon = new Label();
            Grid.SetColumn(infoExpandIcon, 2);
            infoExpandIcon.SetBinding(Label.TextProperty, new Binding("IsAExpandedIcon"));
            infoExpandIcon.Style = (Style)this.GetStaticResource("IconLabel19");
            infoExpandIcon.TextColor = Color.Gray;
            infoExpandIcon.HorizontalOptions = LayoutOptions.Center;
            infoExpandIcon.VerticalOptions = LayoutOptions.Center;
            infoExpandIcon.Margin = new Thickness(0d, 0d, 0d, 9d);
            infoHeaderGrid.Children.Add(infoExpandIcon);

            infoGrid.Children.Add(infoHeaderGrid);

            var customerFrame = new Frame
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(customerFrame, 1);
            customerFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAExpanded"));

            var customerStack = new StackLayout();

            var customerNameGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            Grid.SetColumn(this.stkStandardWidth, 1);
            this.stkStandardWidth.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: this.stkStandardWidth));
            this.stkStandardWidth.Orientation = StackOrientation.Horizontal;
            var customerCaption = new Label
            {
                Text = "Khách hàng",
                Style = (Style)this.GetStaticResource("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            this.stkStandardWidth.Children.Add(customerCaption);
            customerNameGrid.Children.Add(this.stkStandardWidth);

            var customerPickerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(9d)
            };
            Grid.SetColumn(customerPickerGrid, 2);
            var addCustomerTap = new TapGestureRecognizer();
            addCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCustomerCommand"));
            customerPickerGrid.GestureRecognizers.Add(addCustomerTap);

            var customerNameLabel = new SLabel();
            Grid.SetColumn(customerNameLabel, 0);
            customerNameLabel.SetBinding(Label.TextProperty, new Binding("SelectedItem.CustomerName"));
            customerNameLabel.Style = (Style)this.GetStaticResource("MediumEntryStyle");
            customerNameLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: this.stkStandardHeight));
            customerNameLabel.VerticalTextAlignment = TextAlignment.Center;
            customerNameLabel.IsEnabled = false;
            customerPickerGrid.Children.Add(customerNameLabel);

            var customerChevron = new Label();
            Grid.SetColumn(customerChevron, 1);
            customerChevron.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ChevronDown));
            customerChevron.Style = (Style)this.GetStaticResource("IconLabel19");
            customerChevron.TextColor = Color.Gray;
            customerChevron.HorizontalOptions = LayoutOptions.Center;
            customerChevron.VerticalOptions = LayoutOptions.Center;
            customerPickerGrid.Children.Add(customerChevron);

            customerNameGrid.Children.Add(customerPickerGrid);
            customerStack.Children.Add(customerNameGrid);

            var customerPhoneGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var phoneCaptionStack = new StackLayout();
            Grid.SetColumn(phoneCaptionStack, 1);
            phoneCaptionStack.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: this.stkStandardWidth));
            phoneCaptionStack.Orientation = StackOrientation.Horizontal;
            var phoneCaption = new Label
            {
                Text = "Số điện thoại",
                Style = (Style)this.GetStaticResource("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            phoneCaptionStack.Children.Add(phoneCaption);
            customerPhoneGrid.Children.Add(phoneCaptionStack);

            Grid.SetColumn(this.stkStandardHeight, 2);
            this.stkStandardHeight.SetBinding(Entry.TextProperty, new Binding("SelectedItem.CustomerPhone"));
            this.stkStandardHeight.IsReadOnly = true;
            this.stkStandardHeight.ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
            this.stkStandardHeight.ReturnType = ReturnType.Next;
            this.stkStandardHeight.Style = (Style)this.GetStaticResource("MediumEntryStyle");
            this.stkStandardHeight.Margin = new Thickness(9d);
            customerPhoneGrid.Children.Add(this.stkStandardHeight);

            customerStack.Children.Add(customerPhoneGrid);
            customerFrame.Content = customerStack;
            infoGrid.Children.Add(customerFrame);

            var infoSeparator = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = Color.LightGray
            };
            Grid.SetRow(infoSeparator, 2);
            infoSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAExpanded", converter: (IValueConverter)this.GetStaticResource("BoolInverse")));
            infoGrid.Children.Add(infoSeparator);

            rootGrid.Children.Add(infoGrid);

            // Products
            var productGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(productGrid, 2);

            var productHeaderGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Margin = new Thickness(3d, 4d, 0d, 0d)
            };
            Grid.SetRow(productHeaderGrid, 0);
            var productExpandTap = new TapGestureRecognizer();
            productExpandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BExpandCommand"));
            productHeaderGrid.GestureRecognizers.Add(productExpandTap);

            var productCaption = new Label
            {
                Text = "Sản phẩm",
                Style = (Style)this.GetStaticResource("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(productCaption, 1);
            productHeaderGrid.Children.Add(productCaption);

            var addProductLabel = new Label();
            Grid.SetColumn(addProductLabel, 2);
            addProductLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addProductLabel.Style = (Style)this.GetStaticResource("IconLabel28");
            addProductLabel.HorizontalOptions = LayoutOptions.Start;
            addProductLabel.VerticalOptions = LayoutOptions.Center;
            addProductLabel.Margin = new Thickness(9d, 0d, 0d, 0d);
            var addProductTap = new TapGestureRecognizer();
            addProductTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProduct4EditCommand"));
            addProductLabel.GestureRecognizers.Add(addProductTap);
            productHeaderGrid.Children.Add(addProductLabel);

            var productExpandIcon = new Label();
            Grid.SetColumn(productExpandIcon, 4);
            productExpandIcon.SetBinding(Label.TextProperty, new Binding("IsBExpandedIcon"));
            productExpandIcon.Style = (Style)this.GetStaticResource("IconLabel19");
            productExpandIcon.TextColor = Color.Gray;
            productExpandIcon.HorizontalOptions = LayoutOptions.Center;
            productExpandIcon.VerticalOptions = LayoutOptions.Center;
            productExpandIcon.Margin = new Thickness(0d, 0d, 0d, 9d);
            productHeaderGrid.Children.Add(productExpandIcon);

            productGrid.Children.Add(productHeaderGrid);

            var productFrame = new Frame();
            Grid.SetRow(productFrame, 1);
            productFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBExpanded"));

            var productStack = new StackLayout();

            Grid.SetRow(this.ProductCartListView, 3);
            this.ProductCartListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("DetailItems"));
            this.ProductCartListView.EmptyView = "Không có sản phẩm";
            this.ProductCartListView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 };
            var productTemplateLoader = new ProductTemplateLoader();
            var productTemplate = new DataTemplate(productTemplateLoader.LoadDataTemplate);
            productTemplateLoader.parentValues = new object[]
            {
                productTemplate,
                this.ProductCartListView,
                productStack,
                productFrame,
                productGrid,
                rootGrid,
                this
            };
            productTemplateLoader.root = this;
            this.ProductCartListView.ItemTemplate = productTemplate;
            productStack.Children.Add(this.ProductCartListView);

            productFrame.Content = productStack;
            productGrid.Children.Add(productFrame);

            rootGrid.Children.Add(productGrid);

            // Actions
            var actionLabel = new Label
            {
                Margin = new Thickness(0d, -9d, 0d, 0d),
                Text = IconFont.Menu,
                Style = (Style)this.GetStaticResource("IconLabel39"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(actionLabel, 3);
            var actionTap = new TapGestureRecognizer();
            actionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseEditActionCommand"));
            actionLabel.GestureRecognizers.Add(actionTap);
            rootGrid.Children.Add(actionLabel);

            this.Content = rootGrid;
        }

        /// <summary>
        /// Looks in page resources first, then application resources, and throws
        /// KeyNotFoundException if neither holds the key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            object value;
            if (this.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
