using System;
using System.Collections.Generic;
using Corcav.Behaviors;
using Rg.Plugins.Popup.Pages;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.SfProgressBar.XForms.CircularProgressbarStyles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_ErrorFixHistoryView : ContentPage
    {
        private JalmeBex_ErrorFixViewModel errorFixVM;
        /// <summary>
        /// Header row: back button in column 0, title in column 1. Columns 2 and 3 stay empty.
        /// </summary>
        private Grid stkGroupHeight;
        private SfListView ErrorHistoryListView;
        private bool FilterExpandStatus;
        private List<String> elementFilter;

        /// <summary>
        /// Builds the whole page in code. The view model is created first so that the page binding
        /// context, IsBusy and the Appearing command that loads the history all resolve against it.
        /// </summary>
        private void InitializeComponent()
        {
            errorFixVM = new JalmeBex_ErrorFixViewModel();

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            Title = "Lịch sử sửa chữa";

            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("TabSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39d, Tablet = 68d });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78d, Tablet = 86d });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14d, iOS = 12d });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14d, Tablet = 24d });
            var converters = new ResourceDictionary();
            converters.Add("BoolInverse", new BoolToInverseConverter());
            Resources.Add(converters);

            BindingContext = errorFixVM;

            var appearingToCommand = new EventToCommand();
            appearingToCommand.SetValue(EventToCommand.EventNameProperty, "Appearing");
            appearingToCommand.SetBinding(EventToCommand.CommandProperty, "LoadErorHistoryDataCommand");
            var behaviors = new BehaviorCollection();
            behaviors.Add(appearingToCommand);
            SetValue(Interaction.BehaviorsProperty, behaviors);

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

            var headerLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerLayout, 0);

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
            backButton.SetBinding(Button.CommandProperty, "CloseCommand");
            Grid.SetColumn(backButton, 0);
            stkGroupHeight.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Lịch sử lỗi",
                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            stkGroupHeight.Children.Add(titleLabel);

            headerLayout.Children.Add(stkGroupHeight);
            rootGrid.Children.Add(headerLayout);

            var contentLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0d, 0d, 0d, -9d),
                BackgroundColor = Color.FromHex("#E5E5E5")
            };
            Grid.SetRow(contentLayout, 1);

            var scrollView = new ScrollView();
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);

            var listLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["SecondaryColor"]
            };

            ErrorHistoryListView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsStickyGroupHeader = true
            };
            ErrorHistoryListView.SetBinding(SfListView.ItemsSourceProperty, "ErrorHistoryItems");
            var dataSource = new Syncfusion.DataSource.DataSource();
            dataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "GroupDateEx" });
            ErrorHistoryListView.DataSource = dataSource;
            ErrorHistoryListView.GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplateLoader { root = this }.LoadDataTemplate);
            ErrorHistoryListView.ItemTemplate = new DataTemplate(new ItemTemplateLoader { root = this }.LoadDataTemplate);

            listLayout.Children.Add(ErrorHistoryListView);
            scrollView.Content = listLayout;
            contentLayout.Children.Add(scrollView);
            rootGrid.Children.Add(contentLayout);

            Content = rootGrid;
        }

        async void CloseClicked(object sender, EventArgs e)
        {
            FilterExpandStatus = true;
            // The view model state is reset before the page is popped off the navigation stack.
            errorFixVM.IsBusy = true;
            errorFixVM.ErrorFileIcon = "plus";
            errorFixVM.ReportExpandLayout = new GridLength(0.0);
            elementFilter = new List<String>();
            await Navigation.PopAsync();
        }
    }
}
