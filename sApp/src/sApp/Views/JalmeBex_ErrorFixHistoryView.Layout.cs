/*
 * Builds the error-repair history page entirely in code and binds it to a
 * JalmeBex_ErrorFixViewModel, which serves as its binding context. When the page appears, a
 * behavior runs the view model's load command. The resulting ErrorHistoryItems fill a Syncfusion
 * list grouped by GroupDateEx, and template builders produce its group headers and item cards.
 * Item cards find the list through the page's name scope and reach view-model commands through the
 * list's BindingContext. The list must therefore be registered under "ErrorHistoryListView" before
 * items are realized. CloseClicked writes state back onto the view model and then pops the page
 * from the navigation stack.
 */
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
        /// <summary>
        /// The view model is created in InitializeComponent and becomes the page's BindingContext.
        /// CloseClicked writes to it directly, so both must refer to this same instance.
        /// </summary>
        private JalmeBex_ErrorFixViewModel errorFixVM;
        /// <summary>
        /// Header bar grid. Its rendered Height is the binding source for the group header height
        /// in CreateGroupHeaderTemplate, so it must be assigned before that template is realized.
        /// </summary>
        private Grid stkGroupHeight;
        private SfListView ErrorHistoryListView;
        private bool FilterExpandStatus;
        private List<String> elementFilter;

        /// <summary>
        /// Order matters: BindingContext is set before the Appearing behavior and controls are
        /// bound, so "LoadErorHistoryDataCommand", "CloseCommand" and "ErrorHistoryItems" resolve
        /// against errorFixVM. The page gets its own NameScope holding the list view, and the item
        /// templates find the list there with FindByName. The converter dictionary is passed to
        /// Resources.Add, which merges it, so "BoolInverse" resolves from this page. The scroll
        /// view fills the content area: with SizeProportional, a width and height of 1 mean 100%,
        /// while x and y stay absolute at 0.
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
            // The history card finds the list by this name, as it would in the page's XAML.
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ErrorHistoryListView", ErrorHistoryListView);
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

		/// <summary>
		/// Header for one GroupDateEx group. Key shows the shared date value and Count shows how
		/// many items fall in it, so a group of three items reads "3" followed by "lỗi" on the
		/// right.
		/// </summary>
		DataTemplate CreateGroupHeaderTemplate ()
		{
			return new DataTemplate (() => {
				var headerGrid = new Grid ();
				headerGrid.SetDynamicResource (VisualElement.BackgroundColorProperty, "LightGrayColor");
				// Follows stkGroupHeight's actual Height, so each group header matches the page
				// header bar and resizes with it. Before that bar is laid out its Height is -1,
				// which HeightRequest treats as no request.
				headerGrid.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: stkGroupHeight));
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				var keyStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				var keyLabel = new Label ();
				keyLabel.SetBinding (Label.TextProperty, "Key");
				keyLabel.SetDynamicResource (VisualElement.StyleProperty, "MediumLabelStyle");
				keyLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				keyStack.Children.Add (keyLabel);
				// keyStack has no column set, so it sits in column 0. The two star columns split
				// the width equally between the key and the count.
				headerGrid.Children.Add (keyStack);

				var countStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn (countStack, 1);
				var countLabel = new Label ();
				countLabel.SetBinding (Label.TextProperty, "Count");
				countLabel.SetDynamicResource (VisualElement.StyleProperty, "MediumIGrayLabelStyle");
				countStack.Children.Add (countLabel);
				var unitLabel = new Label { Text = "lỗi" };
				unitLabel.SetDynamicResource (VisualElement.StyleProperty, "MediumIGrayLabelStyle");
				countStack.Children.Add (unitLabel);
				headerGrid.Children.Add (countStack);

				return headerGrid;
			});
		}

        private sealed partial class ErrorHistoryItemTemplate
        {
            /// <summary>
            /// Objects from the element's parent chain. FindErrorHistoryListView and FindStyle
            /// search them in array order, and the first match wins.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Builds one card per item. Bindings without a source resolve against the item, while
            /// both tap commands go through the list view's BindingContext, which is the page's
            /// view model.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var listView = FindErrorHistoryListView();

                var errorHistoryItem = new StackLayout { StyleId = "ErrorHistoryItem" };

                var expandTap = new TapGestureRecognizer();
                expandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpandErrorHistoryCommand", source: listView));
                // Tapping anywhere on the card passes the card's own item, its BindingContext, to
                // ExpandErrorHistoryCommand.
                expandTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: errorHistoryItem));
                errorHistoryItem.GestureRecognizers.Add(expandTap);

                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var summaryFrame = new Frame();
                Grid.SetRow(summaryFrame, 0);
                summaryFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                // The background comes from each item's ChosenColor, so cards can differ in color.
                summaryFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var summaryOuter = new StackLayout();
                var summaryStack = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.Style = FindStyle("MediumLabelStyle");
                // Id is bound but never shown.
                idLabel.IsVisible = false;
                summaryStack.Children.Add(idLabel);

                summaryStack.Children.Add(CreateInfoRow("Tình trạng lỗi", "ProductErrorName"));
                summaryStack.Children.Add(CreateInfoRow("Ngày tiếp nhận", "CollectDateEx"));
                summaryStack.Children.Add(CreateInfoRow("Người tiếp nhận", "CollectPersonName"));
                summaryStack.Children.Add(CreateInfoRow("Sản phẩm", "ProductName"));
                summaryStack.Children.Add(CreateInfoRow("Mã thẻ", "Tag"));
                summaryStack.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));
                summaryStack.Children.Add(CreateInfoRow("Địa chỉ", "CustomerAddress"));
                summaryStack.Children.Add(CreateInfoRow("Người liên hệ", "ContactNameA"));
                summaryStack.Children.Add(CreateInfoRow("SĐT liên hệ", "ContactPhoneA"));

                summaryOuter.Children.Add(summaryStack);
                summaryFrame.Content = summaryOuter;
                itemGrid.Children.Add(summaryFrame);

                var extraGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The detail link appears only while the item's IsDisplayExtra is true. Tapping a
                // card can therefore reveal it through ExpandErrorHistoryCommand. Only row 0 of
                // the four declared rows is filled.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var detailFrame = new Frame();
                Grid.SetRow(detailFrame, 0);
                detailFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                detailFrame.Margin = new Thickness(3);

                var detailTap = new TapGestureRecognizer();
                // Unlike expandTap, no CommandParameter is bound, so ViewErrorFixDetailCommand
                // receives null rather than the item.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewErrorFixDetailCommand", source: listView));
                detailFrame.GestureRecognizers.Add(detailTap);

                var detailOuter = new StackLayout();
                var detailStack = new StackLayout
                {
                    Style = FindStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label();
                // Path "." with IconFont.Details as the source yields that value itself, so the
                // icon is the same for every item and ignores the item's data.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Details));
                iconLabel.Style = FindStyle("IconLabel14");
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                detailStack.Children.Add(iconLabel);

                var detailLabel = new Label
                {
                    Text = "Xem chi tiết lỗi",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                detailStack.Children.Add(detailLabel);

                detailOuter.Children.Add(detailStack);
                detailFrame.Content = detailOuter;
                extraGrid.Children.Add(detailFrame);
                itemGrid.Children.Add(extraGrid);
                errorHistoryItem.Children.Add(itemGrid);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray
                };
                errorHistoryItem.Children.Add(separator);

                return errorHistoryItem;
            }

            /// <summary>
            /// Builds a row with the fixed caption on the left, sized by its Auto column, and the
            /// value on the right, taking the remaining width and aligned to the end. For example,
            /// ("Mã thẻ", "Tag") shows the caption beside the item's Tag.
            /// </summary>
            private Grid CreateInfoRow(string caption, string valuePath)
            {
                var row = new Grid { Margin = new Thickness(3) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(captionLabel, 0);
                row.Children.Add(captionLabel);

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.Style = FindStyle("MediumBlackLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Returns the named element from the first Page found in parentValues. Later entries
            /// are ignored, and if no Page is present the result is null.
            /// </summary>
            private object FindErrorHistoryListView()
            {
                foreach (var value in parentValues)
                {
                    if (value is Page page)
                        return page.FindByName<object>("ErrorHistoryListView");
                }
                return null;
            }

            /// <summary>
            /// Checks each VisualElement in parentValues in order, then the application resources,
            /// and returns null when the key is found nowhere. If the first resource found under
            /// the key is not a Style, the cast yields null and later dictionaries are not checked.
            /// </summary>
            private Style FindStyle(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource as Style;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource as Style;
                return null;
            }
        }

        /// <summary>
        /// Writes page and view-model state before popping, because errorFixVM is held by this page
        /// rather than recreated per navigation.
        /// </summary>
        async void CloseClicked(object sender, EventArgs e)
        {
            FilterExpandStatus = true;
            // IsBusy is bound to the page's IsBusyProperty in InitializeComponent, so this turns
            // on the page's busy indicator while the pop runs.
            errorFixVM.IsBusy = true;
            errorFixVM.ErrorFileIcon = "plus";
            // A GridLength of 0 is an absolute size, so it collapses whatever row or column is
            // bound to ReportExpandLayout.
            errorFixVM.ReportExpandLayout = new GridLength(0.0);
            // A new empty list, so no earlier filter entries survive.
            elementFilter = new List<String>();
            await Navigation.PopAsync();
        }
    }
}
