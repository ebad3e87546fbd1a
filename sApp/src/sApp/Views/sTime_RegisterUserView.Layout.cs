/*
 * Builds the registration page's visual tree in code: a four-row grid with a bound title header, a
 * scrollable form of labelled fields and a bottom action bar. Each field is a three-column row of
 * icon, caption and input made by CreateFieldGrid, with its text bound to a property under the
 * binding context's Item. Each caption's width is bound to the phone-number caption stack, so
 * stkCustomer must be assigned before BindCaptionWidth runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Corcav.Behaviors;

using ZXing.Net.Mobile.Forms;
using ZXing.QrCode.Internal;

using sApp;
using sApp.Favorite;
using sApp.CustomRenderer;
using System.Net.Http;
using Xamarin.Essentials;
using ZXing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace sApp.Views
{
    public partial class sTime_RegisterUserView : ContentPage
    {
        /// <summary>
        /// Reference width for every caption, including its own; it is assigned in
        /// InitializeComponent before the first BindCaptionWidth call.
        /// </summary>
        private StackLayout stkCustomer;

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(IsBusyProperty, "IsBusy");
            this.SetBinding(TitleProperty, "PageTitle");

            var root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Page header
            var titleLabel = new Label
            {
                Margin = new Thickness(8),
                Style = GetResource<Style>("LargeLabelStyle2"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "PageTitle");
            var header = new StackLayout
            {
                BackgroundColor = GetResource<Color>("PrimaryColor"),
                Children = { titleLabel }
            };
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Form
            var form = new StackLayout();

            form.Children.Add(CreateSectionHeader("Thông tin đăng nhập"));

            stkCustomer = new StackLayout { StyleId = "stkCustomer" };
            BindCaptionWidth(stkCustomer);
            stkCustomer.Orientation = StackOrientation.Horizontal;
            stkCustomer.Children.Add(CreateCaption("Số điện thoại"));
            stkCustomer.Children.Add(CreateRequiredMark());
            var userNameEntry = new SEntry
            {
                Keyboard = Keyboard.Telephone,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                ReturnType = ReturnType.Next,
                Style = GetResource<Style>("MediumEntryStyle"),
                Margin = new Thickness(8)
            };
            userNameEntry.SetBinding(Entry.TextProperty, "Item.UserName");
            form.Children.Add(CreateFieldGrid(IconFont.Phone, stkCustomer, userNameEntry));

            var passwordCaption = new StackLayout();
            BindCaptionWidth(passwordCaption);
            passwordCaption.Orientation = StackOrientation.Horizontal;
            passwordCaption.Children.Add(CreateCaption("Mật khẩu"));
            passwordCaption.Children.Add(CreateRequiredMark());
            var passwordEntry = new SEntry
            {
                IsPassword = true,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                ReturnType = ReturnType.Next,
                Style = GetResource<Style>("MediumEntryStyle"),
                Margin = new Thickness(8)
            };
            passwordEntry.SetBinding(Entry.TextProperty, "Item.Password");
            form.Children.Add(CreateFieldGrid(IconFont.Key, passwordCaption, passwordEntry));

            form.Children.Add(CreateSectionHeader("Thông tin sinh viên"));

            var nameCaption = new StackLayout();
            BindCaptionWidth(nameCaption);
            nameCaption.Orientation = StackOrientation.Horizontal;
            nameCaption.Children.Add(CreateCaption("Họ tên"));
            nameCaption.Children.Add(CreateRequiredMark());
            var nameEntry = new SEntry
            {
                Style = GetResource<Style>("MediumEntryStyle"),
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                ReturnType = ReturnType.Next,
                Margin = new Thickness(8)
            };
            nameEntry.SetBinding(Entry.TextProperty, "Item.Name");
            form.Children.Add(CreateFieldGrid(IconFont.Account, nameCaption, nameEntry));

            var emailCaption = CreateCaption("Email");
            BindCaptionWidth(emailCaption);
            var emailEntry = new SEntry
            {
                Style = GetResource<Style>("MediumEntryStyle"),
                Keyboard = Keyboard.Email,
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
                ReturnType = ReturnType.Next,
                Margin = new Thickness(8)
            };
            emailEntry.SetBinding(Entry.TextProperty, "Item.Email");
            form.Children.Add(CreateFieldGrid(IconFont.Email, emailCaption, emailEntry));

            form.Children.Add(CreateSectionHeader("Địa chỉ"));

            var addressCaption = new StackLayout();
            BindCaptionWidth(addressCaption);
            addressCaption.Orientation = StackOrientation.Horizontal;
            addressCaption.Children.Add(CreateCaption("Địa chỉ"));
            var addressEditor = new SEditor
            {
                HeightRequest = 86d,
                Style = GetResource<Style>("MediumEntryStyle"),
                Margin = new Thickness(8)
            };
            addressEditor.SetBinding(Editor.TextProperty, "Item.Address");
            form.Children.Add(CreateFieldGrid(IconFont.SelectPlace, addressCaption, addressEditor));

            var latitudeCaption = CreateCaption("Vĩ độ GPS");
            BindCaptionWidth(latitudeCaption);
            var latitudeEntry = new SEntry
            {
                IsReadOnly = true,
                Style = GetResource<Style>("MediumEntryStyle"),
                Margin = new Thickness(8)
            };
            latitudeEntry.SetBinding(Entry.TextProperty, "Item.Latitude");
            form.Children.Add(CreateFieldGrid(IconFont.Latitude, latitudeCaption, latitudeEntry, false));

            var longitudeCaption = CreateCaption("Kinh độ GPS");
            BindCaptionWidth(longitudeCaption);
            var longitudeEntry = new SEntry
            {
                IsReadOnly = true,
                Style = GetResource<Style>("MediumEntryStyle"),
                Margin = new Thickness(8)
            };
            longitudeEntry.SetBinding(Entry.TextProperty, "Item.Longtitude");
            form.Children.Add(CreateFieldGrid(IconFont.Longitude, longitudeCaption, longitudeEntry, false));

            var scroll = new ScrollView { Content = form };
            AbsoluteLayout.SetLayoutBounds(scroll, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scroll, AbsoluteLayoutFlags.SizeProportional);
            var body = new AbsoluteLayout
            {
                Margin = new Thickness(0, 19, 0, 0),
                Children = { scroll }
            };
            Grid.SetRow(body, 1);
            root.Children.Add(body);

            // Actions
            var actions = new Grid();
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeButton = new Button
            {
                Text = IconFont.Close,
                Style = GetResource<Style>("IconButtonRed28"),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
            actions.Children.Add(closeButton, 0, 0);

            var saveIcon = new Label
            {
                Style = GetResource<Style>("IconLabel"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            saveIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ContentSave));
            var saveText = new Label
            {
                Text = "Ghi nhận",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var saveContent = new StackLayout
            {
                Style = GetResource<Style>("itemsCardViewStackLayoutStyle2"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = { saveIcon, saveText }
            };
            var saveTap = new TapGestureRecognizer();
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveCommand");
            var saveFrame = new Frame
            {
                Style = GetResource<Style>("FrameCardViewStyle2"),
                VerticalOptions = LayoutOptions.Center,
                Content = saveContent
            };
            saveFrame.GestureRecognizers.Add(saveTap);
            actions.Children.Add(saveFrame, 3, 0);

            Grid.SetRow(actions, 3);
            root.Children.Add(actions);

            Content = root;
        }

        private static T GetResource<T>(string key)
        {
            // Reads the application-level resource and casts it, so a missing key or a value of
            // another type throws instead of yielding a default.
            return (T)Application.Current.Resources[key];
        }

        private void BindCaptionWidth(View caption)
        {
            // Tying WidthRequest to stkCustomer's rendered Width gives all captions one width, so
            // the inputs line up in one column.
            caption.SetBinding(WidthRequestProperty, new Binding("Width", source: stkCustomer));
        }

        private static StackLayout CreateSectionHeader(string text)
        {
            var label = new Label
            {
                Text = text,
                Margin = new Thickness(3),
                Style = GetResource<Style>("LargeLabelStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            return new StackLayout
            {
                Margin = new Thickness(0, 19, 0, 0),
                Children = { label }
            };
        }

        private static Label CreateCaption(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        private static Label CreateRequiredMark()
        {
            var mark = CreateCaption("*");
            mark.TextColor = Color.Red;
            return mark;
        }

        private static Grid CreateFieldGrid(string icon, View caption, View input, bool isVisible = true)
        {
            // Passing false hides the whole row, as the read-only GPS latitude and longitude rows
            // are built.
            var grid = new Grid { IsVisible = isVisible };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("IconLabelRed19")
            };
            // Binding the path "." to the icon string as source makes that glyph the label's text.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));

            grid.Children.Add(iconLabel, 0, 0);
            grid.Children.Add(caption, 1, 0);
            grid.Children.Add(input, 2, 0);
            return grid;
        }
    }
}
