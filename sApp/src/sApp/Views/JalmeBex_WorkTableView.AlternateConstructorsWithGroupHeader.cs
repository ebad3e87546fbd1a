/*
 * Builds a Xamarin.Forms page that loads its XAML through Init and can produce a header template
 * for grouped lists. Each header shows the group's Key on the left and its Count with a fixed unit
 * word on the right. Colors and styles are looked up in page resources first and in application
 * resources otherwise, and the header height follows the Height of stkGroupHeight.
 */
using sApp.Favorite;
using sApp.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WorkTableView : ContentPage
    {
        public JalmeBex_WorkTableView()
        {
            Init();
        }
        public JalmeBex_WorkTableView(ICCareWorkChilds_APIModel itemgroup)
        {
            InitializeComponent();
            Init();
        }
        private void Init()
        {
            InitializeComponent();
            
        }

        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs for each header the list creates, so every group gets its own new
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.BackgroundColor = (Color)GetResource("LightGrayColor");
                // The header height is bound to stkGroupHeight's Height rather than a constant, so
                // headers resize whenever that element's height changes.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var stkKey = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var lblKey = new Label
                {
                    Style = (Style)GetResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Key and Count are read from each header's binding context; a context with Key
                // "A" and Count 3 shows "A" on the left and "3 công việc" on the right.
                lblKey.SetBinding(Label.TextProperty, "Key");
                stkKey.Children.Add(lblKey);
                grid.Children.Add(stkKey);

                var stkCount = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // stkKey has no column set, so it stays in column 0; the two star columns split
                // the width equally.
                Grid.SetColumn(stkCount, 1);
                var lblCount = new Label
                {
                    Style = (Style)GetResource("MediumIGrayLabelStyle")
                };
                lblCount.SetBinding(Label.TextProperty, "Count");
                stkCount.Children.Add(lblCount);
                var lblUnit = new Label
                {
                    Text = "công việc",
                    Style = (Style)GetResource("MediumIGrayLabelStyle")
                };
                stkCount.Children.Add(lblUnit);
                grid.Children.Add(stkCount);

                return grid;
            });
        }

        private object GetResource(string key)
        {
            object value;
            // Page resources win when the key exists there, and a null page dictionary skips
            // straight to the application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            return Application.Current.Resources[key];
        }

        private void DxBillNo_Tapped(object sender, EventArgs e)
        {

        }
    }
}
