/*
 * Builds the sample-print page in code and binds it to a view model it creates itself.
 */
using Corcav.Behaviors;
using sApp.Favorite;
using sApp.ViewModels;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_SamplePrintView : ContentPage
    {
        private void InitializeComponent()
        {
            printSampleVM = new JalmeBex_SamplePrintViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Mẫu in";
            BindingContext = printSampleVM;

            var appearingBehavior = new EventToCommand();
            appearingBehavior.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingBehavior.SetBinding(EventToCommand.CommandProperty, "LoadDataCommand");
            var pageBehaviors = new BehaviorCollection();
            pageBehaviors.Add(appearingBehavior);
            SetValue(Interaction.BehaviorsProperty, pageBehaviors);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"]
            };

            // Header bar with back button and title
            var headerStack = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerStack, 0);

            stkGroupHeight = new Grid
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

            var backButton = new Button
            {
                Text = IconFont.ArrowLeft,
                Style = (Style)Application.Current.Resources["IconButtonPrimary24"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(backButton, 0);
            backButton.SetBinding(Button.CommandProperty, "CloseCommand");
            stkGroupHeight.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Mẫu in",
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            stkGroupHeight.Children.Add(titleLabel);

            headerStack.Children.Add(stkGroupHeight);
            rootGrid.Children.Add(headerStack);

            // Content area with grouped sample list and floating add button
            var contentLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0, 0, -9)
            };
            Grid.SetRow(contentLayout, 1);

            var listScrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(listScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listScrollView, AbsoluteLayoutFlags.SizeProportional);

            var listStack = new StackLayout();

            SamplePrintListView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsStickyGroupHeader = true
            };
            SamplePrintListView.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var listDataSource = new DataSource();
            listDataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "PrintDateEx" });
            SamplePrintListView.DataSource = listDataSource;

            SamplePrintListView.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            SamplePrintListView.ItemTemplate = new DataTemplate(LoadItemTemplate);

            listStack.Children.Add(SamplePrintListView);
            listScrollView.Content = listStack;
            contentLayout.Children.Add(listScrollView);

            var addFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(addFrame, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(addFrame, new Rectangle(0.99, 0.99, -1, -1));

            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addStack = new StackLayout
            {
                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var addIconLabel = new Label
            {
                Style = (Style)Application.Current.Resources["IconLabel19"],
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addIconLabel.SetBinding(Label.TextProperty, new Binding { Source = IconFont.PlusBox });
            addStack.Children.Add(addIconLabel);

            var addTextLabel = new Label
            {
                Text = "Thêm",
                Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            addStack.Children.Add(addTextLabel);

            addFrame.Content = addStack;
            contentLayout.Children.Add(addFrame);
            rootGrid.Children.Add(contentLayout);

            Content = rootGrid;
        }
    }
}
