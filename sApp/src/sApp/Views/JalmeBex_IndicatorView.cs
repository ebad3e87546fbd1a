/*
 * Builds a horizontal box holding an icon, a message label and a cancel button, and forwards each
 * bindable S-property onto one of those controls through a binding whose source is this view. A
 * host page therefore sets size, colours, text and the cancel command on this view, and the inner
 * controls follow those values whatever BindingContext the view inherits. The box is built once,
 * in the constructor, and becomes the view's content.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace sApp.Views
{
    // The busy box JalmeBex_ErrorCollectEditView embeds: an icon, a message and a cancel button.
    public class JalmeBex_IndicatorView : ContentView
    {
        public static readonly BindableProperty SIconProperty = BindableProperty.Create(nameof(SIcon), typeof(ImageSource), typeof(JalmeBex_IndicatorView));
        /// <summary>
        /// -1 is the Xamarin.Forms value for no size request, so by default the box sizes to its
        /// content, as any other view would.
        /// </summary>
        public static readonly BindableProperty SWidthRequestProperty = BindableProperty.Create(nameof(SWidthRequest), typeof(double), typeof(JalmeBex_IndicatorView), -1d);
        public static readonly BindableProperty SHeightRequestProperty = BindableProperty.Create(nameof(SHeightRequest), typeof(double), typeof(JalmeBex_IndicatorView), -1d);
        /// <summary>
        /// Fill matches a view's default HorizontalOptions, so the box takes the width the host
        /// gives it until this property is set.
        /// </summary>
        public static readonly BindableProperty SHorizontalOptionsProperty = BindableProperty.Create(nameof(SHorizontalOptions), typeof(LayoutOptions), typeof(JalmeBex_IndicatorView), LayoutOptions.Fill);
        public static readonly BindableProperty SMessageProperty = BindableProperty.Create(nameof(SMessage), typeof(string), typeof(JalmeBex_IndicatorView));
        /// <summary>
        /// This colour is applied to the inner box, not to this view; the view's own
        /// BackgroundColor is a separate setting.
        /// </summary>
        public static readonly BindableProperty SBackgroundColorProperty = BindableProperty.Create(nameof(SBackgroundColor), typeof(Color), typeof(JalmeBex_IndicatorView), Color.Default);
        public static readonly BindableProperty STextColorProperty = BindableProperty.Create(nameof(STextColor), typeof(Color), typeof(JalmeBex_IndicatorView), Color.Default);
        /// <summary>
        /// False by default, so the cancel button stays hidden until the host turns it on.
        /// </summary>
        public static readonly BindableProperty SCancelIsVisibleProperty = BindableProperty.Create(nameof(SCancelIsVisible), typeof(bool), typeof(JalmeBex_IndicatorView), false);
        public static readonly BindableProperty STimeOutIsVisibleProperty = BindableProperty.Create(nameof(STimeOutIsVisible), typeof(bool), typeof(JalmeBex_IndicatorView), false);
        public static readonly BindableProperty SAutoModeProperty = BindableProperty.Create(nameof(SAutoMode), typeof(bool), typeof(JalmeBex_IndicatorView), false);
        /// <summary>
        /// The command the cancel button runs; with no command bound, tapping the button does
        /// nothing.
        /// </summary>
        public static readonly BindableProperty SCommandProperty = BindableProperty.Create(nameof(SCommand), typeof(ICommand), typeof(JalmeBex_IndicatorView));

        public ImageSource SIcon { get => (ImageSource)GetValue(SIconProperty); set => SetValue(SIconProperty, value); }
        public double SWidthRequest { get => (double)GetValue(SWidthRequestProperty); set => SetValue(SWidthRequestProperty, value); }
        public double SHeightRequest { get => (double)GetValue(SHeightRequestProperty); set => SetValue(SHeightRequestProperty, value); }
        public LayoutOptions SHorizontalOptions { get => (LayoutOptions)GetValue(SHorizontalOptionsProperty); set => SetValue(SHorizontalOptionsProperty, value); }
        public string SMessage { get => (string)GetValue(SMessageProperty); set => SetValue(SMessageProperty, value); }
        public Color SBackgroundColor { get => (Color)GetValue(SBackgroundColorProperty); set => SetValue(SBackgroundColorProperty, value); }
        public Color STextColor { get => (Color)GetValue(STextColorProperty); set => SetValue(STextColorProperty, value); }
        public bool SCancelIsVisible { get => (bool)GetValue(SCancelIsVisibleProperty); set => SetValue(SCancelIsVisibleProperty, value); }
        public bool STimeOutIsVisible { get => (bool)GetValue(STimeOutIsVisibleProperty); set => SetValue(STimeOutIsVisibleProperty, value); }
        public bool SAutoMode { get => (bool)GetValue(SAutoModeProperty); set => SetValue(SAutoModeProperty, value); }
        public ICommand SCommand { get => (ICommand)GetValue(SCommandProperty); set => SetValue(SCommandProperty, value); }

        public JalmeBex_IndicatorView()
        {
            var box = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The size and placement properties go to the box rather than to this view, so the
            // host controls the box through them while this view keeps its own layout settings.
            box.SetBinding(WidthRequestProperty, new Binding(nameof(SWidthRequest), source: this));
            box.SetBinding(HeightRequestProperty, new Binding(nameof(SHeightRequest), source: this));
            box.SetBinding(HorizontalOptionsProperty, new Binding(nameof(SHorizontalOptions), source: this));
            box.SetBinding(BackgroundColorProperty, new Binding(nameof(SBackgroundColor), source: this));
            var icon = new Image();
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(SIcon), source: this));
            var message = new Label { VerticalOptions = LayoutOptions.Center };
            message.SetBinding(Label.TextProperty, new Binding(nameof(SMessage), source: this));
            // STextColor reaches only the message label; the cancel button keeps its own text
            // colour.
            message.SetBinding(Label.TextColorProperty, new Binding(nameof(STextColor), source: this));
            // The caption is the IconFont.Close glyph text alone; no font family is set on the
            // button here.
            var cancel = new Button { Text = sApp.Favorite.IconFont.Close };
            cancel.SetBinding(IsVisibleProperty, new Binding(nameof(SCancelIsVisible), source: this));
            cancel.SetBinding(Button.CommandProperty, new Binding(nameof(SCommand), source: this));
            // Children are added in display order: icon, then message, then cancel.
            box.Children.Add(icon);
            box.Children.Add(message);
            box.Children.Add(cancel);
            Content = box;
        }
    }
}
