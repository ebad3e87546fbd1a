/*
 * A Xamarin.Forms page loads its XAML layout, hides the navigation bar and wires pull-to-refresh
 * on RandomItemsListView. It can also build a list item view for a vocabulary entry entirely in
 * code. LoadItemTemplate assembles a card bound to the item's EWord, Phonetic, EWordType and
 * EWordMeaning properties. Each style is resolved through GetStyle, which checks the page's
 * resources before the application's. Taps on the card's speaker icon go to a command on the
 * list's own binding context, and the tapped item is passed as the command parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Corcav.Behaviors;
using sApp.Models;
using sApp.Views;
using sApp.ViewModels;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using sApp.Favorite;
using Syncfusion.XForms.TabView;

[assembly: ExportFont("IconFont.ttf")]
namespace sApp.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Starts as an empty list, so reads made before any assignment see no null.
        /// </summary>
        public List<Student> StudentList { get; set; } = new List<Student>();

        private int countPara = 10;
        private int countStudent = 10;
        TemplateSelector templateSelector;
        FabTabsAutomation FabTabsAutomation;
        TabViewExt FabTabs1;
        ToolbarItem item;
        ToolbarItem item1;
        ToolbarItem item2;
        ToolbarItem item3;
        ToolbarItem item4;
        ToolbarItem item5;
        ToolbarItem item6;
        ToolbarItem item7;
        StackLayout StackSettings;
        ToolbarItem LanguageSelect;
        ToolbarItem btnSettings;
        public HomePage ()
        {

            InitializeComponent ();

           NavigationPage.SetHasNavigationBar(this,false);
            // The refresh command only clears IsRefreshing, so a pull-to-refresh hides the spinner
            // at once without reloading anything. Without the reset, the indicator would keep
            // spinning.
            RandomItemsListView.RefreshCommand = new Command(() =>
            {
                RandomItemsListView.IsRefreshing = false;
            });
        }

        /// <summary>
        /// Page resources win over application resources. If the page lacks the key, the
        /// application dictionary's indexer is used, and it throws for an unknown key. Either path
        /// throws on the cast if the entry is not a Style.
        /// </summary>
        private Style GetStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds a fresh view tree on every call and caches nothing. Each returned view gets its
        /// own controls, and its bindings resolve against whatever BindingContext that view is
        /// given.
        /// </summary>
        private View LoadItemTemplate()
        {
            var root = new StackLayout();

            var orderItem = new Frame
            {
                StyleId = "OrderItem",
                Style = GetStyle("FrameCardViewStyle"),
                VerticalOptions = LayoutOptions.Center,
                BorderColor = Color.Transparent
            };

            var frmItem = new StackLayout
            {
                StyleId = "frmItem",
                Style = GetStyle("CardViewStackLayoutStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(frmItem, 1);

            // Aggregate folds the two auto-height rows into a RowDefinitionCollection, because
            // RowDefinitions takes that collection type rather than an array.
            var headerGrid = new Grid
            {
                RowDefinitions = new RowDefinition[] { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }.Aggregate(new RowDefinitionCollection(), (collection, row) => { collection.Add(row); return collection; }),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(9, 0, 0, 0)
            };

            var wordGrid = new Grid();
            Grid.SetRow(wordGrid, 0);
            // The middle star column takes the remaining width, which pushes the speaker icon in
            // auto column 2 to the right edge.
            wordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            wordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            wordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var wordLabel = new Label();
            Grid.SetColumn(wordLabel, 0);
            wordLabel.SetBinding(Label.TextProperty, new Binding("EWord"));
            wordLabel.Style = GetStyle("MediumGrayLabelStyle");
            wordLabel.HorizontalOptions = LayoutOptions.Start;
            wordLabel.HorizontalTextAlignment = TextAlignment.Start;
            wordLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            wordLabel.TextColor = Color.Chocolate;
            wordGrid.Children.Add(wordLabel);

            var phoneticLabel = new Label();
            Grid.SetColumn(phoneticLabel, 0);
            phoneticLabel.Style = GetStyle("MediumLabelStyle");
            // The spans put the word, a literal space and the phonetic into one label. For
            // example, EWord "cat" with Phonetic "/kæt/" displays "cat /kæt/".
            var wordSpan = new Span();
            wordSpan.SetBinding(Span.TextProperty, new Binding("EWord"));
            var phoneticSpan = new Span();
            phoneticSpan.SetBinding(Span.TextProperty, new Binding("Phonetic"));
            var formatted = new FormattedString();
            formatted.Spans.Add(wordSpan);
            formatted.Spans.Add(new Span { Text = " " });
            formatted.Spans.Add(phoneticSpan);
            phoneticLabel.FormattedText = formatted;
            wordGrid.Children.Add(phoneticLabel);

            var speakLabel = new Label();
            Grid.SetColumn(speakLabel, 2);
            // Path "." binds to the source object itself, so the label shows the
            // IconFont.VolumeHigh value rather than a property of the item.
            speakLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.VolumeHigh));
            speakLabel.Style = GetStyle("IconLabel19");
            speakLabel.HorizontalOptions = LayoutOptions.Start;
            speakLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            speakLabel.TextColor = Color.Chocolate;
            var speakTap = new TapGestureRecognizer();
            // Inside an item the BindingContext is the item, so the command is read from the list
            // view's BindingContext instead. The parameter is the frame's BindingContext, which is
            // the entry this card displays.
            speakTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SpeakCommand", source: RandomItemsListView));
            speakTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            speakLabel.GestureRecognizers.Add(speakTap);
            wordGrid.Children.Add(speakLabel);

            headerGrid.Children.Add(wordGrid);
            frmItem.Children.Add(headerGrid);

            var typeLabel = new Label();
            Grid.SetRow(typeLabel, 1);
            typeLabel.SetBinding(Label.TextProperty, new Binding("EWordType"));
            typeLabel.Style = GetStyle("SmallIGrayLabelStyle");
            typeLabel.HorizontalOptions = LayoutOptions.Start;
            typeLabel.HorizontalTextAlignment = TextAlignment.Start;
            typeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            typeLabel.Margin = new Thickness(9, 0, 0, 0);
            frmItem.Children.Add(typeLabel);

            var meaningLabel = new Label();
            Grid.SetRow(meaningLabel, 2);
            meaningLabel.SetBinding(Label.TextProperty, new Binding("EWordMeaning"));
            meaningLabel.Style = GetStyle("MediumGrayLabelStyle");
            meaningLabel.HorizontalOptions = LayoutOptions.Start;
            meaningLabel.HorizontalTextAlignment = TextAlignment.Start;
            meaningLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            meaningLabel.Margin = new Thickness(9, 19, 9, 9);
            frmItem.Children.Add(meaningLabel);

            orderItem.Content = frmItem;
            root.Children.Add(orderItem);

            // A one-pixel light-gray line after each card acts as a separator, indented by 9 to
            // match the header margin.
            root.Children.Add(new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(9, 0, 0, 0)
            });

            return root;
        }
    }
}
