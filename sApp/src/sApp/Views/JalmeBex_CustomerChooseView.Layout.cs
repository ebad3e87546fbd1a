/*
 * Builds a customer-picking page in code, binding by name a header, search box, list and add
 * button to the view model, which loads data on Appearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;
using Syncfusion.ListView.XForms;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CustomerChooseView : ContentPage
    {
        private JalmeBex_CustomerViewModel customerVM;
        private StackLayout stkGroupHeight;
        private SfListView ItemsListView;

        public JalmeBex_CustomerChooseView()
        {
            InitializeComponent();
            
            // Replaces InitializeComponent's view model; bindings now resolve here.
            BindingContext = customerVM = new JalmeBex_CustomerViewModel();

            // Collapses the header, which must already exist.
            stkGroupHeight.HeightRequest = 0;
        }

        private void InitializeComponent()
        {
            customerVM = new JalmeBex_CustomerViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "DANH MỤC KHÁCH HÀNG";
            BindingContext = customerVM;

            var loadOnAppearing = new EventToCommand();
            loadOnAppearing.SetValue(EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(EventToCommand.CommandProperty, "LoadData4ChooseCustomerCommand");
            var behaviors = new BehaviorCollection { loadOnAppearing };
            SetValue(Interaction.BehaviorsProperty, behaviors);

            var layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header with close button and title
            stkGroupHeight = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            Grid.SetRow(stkGroupHeight, 0);

            var closeButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)Application.Current.Resources["IconButtonPrimary24"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            stkGroupHeight.Children.Add(closeButton);

            var titleLabel = new Label
            {
                Text = "Chọn khách hàng",
                Margin = new Thickness(9),
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            stkGroupHeight.Children.Add(titleLabel);
            layout.Children.Add(stkGroupHeight);

            // Search
            var searchBar = new SearchBar
            {
                Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                Placeholder = "Tìm khách hàng"
            };
            searchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            Grid.SetRow(searchBar, 1);
            layout.Children.Add(searchBar);

            // Customer list
            ItemsListView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsStickyGroupHeader = true
            };
            Grid.SetRow(ItemsListView, 2);
            ItemsListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            var itemTemplateLoader = new ItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ItemsListView, layout, this };
            ItemsListView.ItemTemplate = itemTemplate;
            layout.Children.Add(ItemsListView);

            // Footer with add button
            var footer = new Grid { Margin = new Thickness(9) };
            Grid.SetRow(footer, 3);
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var addFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addFrame, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addContent = new StackLayout
            {
                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIcon = new Label
            {
                Style = (Style)Application.Current.Resources["IconLabel14"],
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.PlusBox));
            addContent.Children.Add(addIcon);

            var addLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addContent.Children.Add(addLabel);

            addFrame.Content = addContent;
            footer.Children.Add(addFrame);
            layout.Children.Add(footer);

            Content = layout;
        }
	}
}
